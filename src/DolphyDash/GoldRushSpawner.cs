/*
 * Spawns the gold rush shards, spread along the way like any spawned object (ObjectSpawner's zones,
 * heights and overlap rules). No shard comes while a gold rush runs or waits to start, and after a
 * gold rush the next shard comes beyond its end (ObjectSpawner.GoldRushStarted). While the gold rush
 * runs, the spawner lays the coin frenzy instead: a line of coins at the swimming depth, one every
 * FrenzyCoinDistanceX metres, from just beyond the view to the gold rush's end.
 */
using System;
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	[Serializable]
	public class GoldRushSpawner : ObjectSpawner
	{
		private const float FrenzyCoinDistanceX = 2f;

		private GameObject _coinPrefab;
		private float _frenzyCoinX;

		public override void Init(bool attachEvents = false)
		{
			base.Init(attachEvents);

			_coinPrefab = Resources.Load<GameObject>("Objects/Fuel");
		}

		public override void GoldRushStarted()
		{
			base.GoldRushStarted();

			_frenzyCoinX = PlayerMovementComponent.Instance.positionCached.x + _viewRange + 2;
		}

		public override GameObject SpawnObject(float maxDistanceX)
		{
			var goldRush = Manager<GoldRushManager>.Instance;
			if (goldRush.IsGoldRush)
				return SpawnFrenzyCoin(Mathf.Min(maxDistanceX, goldRush.GoldRushEndDistance));

			if (goldRush.CurrentShard >= goldRush.ShardsCount(0))
				return null;

			return base.SpawnObject(maxDistanceX);
		}

		private GameObject SpawnFrenzyCoin(float maxDistanceX)
		{
			if (_frenzyCoinX >= maxDistanceX)
				return null;

			var position = new Vector3(_frenzyCoinX, -Manager<GameConfigManager>.Instance.GameplayConfig.targetSwimmingDepth);
			_frenzyCoinX += FrenzyCoinDistanceX / _distanceMultiplier;
			return ObjectPoolManager.CreatePooled(_coinPrefab, position, Quaternion.identity);
		}
	}
}
