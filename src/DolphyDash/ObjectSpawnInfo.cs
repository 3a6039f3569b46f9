/*
 * One zone of an ObjectSpawner: from firstOccurenceX metres on, objects follow each other at a
 * random distance between minDistanceX and maxDistanceX metres (maxDistanceX 0: none in this zone).
 */
using System;

namespace Zalvevex.DolphyDash
{
	[Serializable]
	public class ObjectSpawnInfo
	{
		public float firstOccurenceX;
		public float minDistanceX;
		public float maxDistanceX;
	}
}
