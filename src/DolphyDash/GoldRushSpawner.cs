/*
 * Spawns the gold rush shards, spread along the way like any spawned object (ObjectSpawner's zones,
 * heights and overlap rules). No shard comes while a gold rush runs or waits to start, and after a
 * gold rush the next shard comes beyond its end (ObjectSpawner.GoldRushStarted).
 */
using System;
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	[Serializable]
	public class GoldRushSpawner : ObjectSpawner
	{
		public override GameObject SpawnObject(float maxDistanceX)
		{
			var goldRush = Manager<GoldRushManager>.Instance;
			if (goldRush.IsGoldRush || goldRush.CurrentShard >= goldRush.ShardsCount(0))
				return null;

			return base.SpawnObject(maxDistanceX);
		}
	}
}
