/*
 * Spawns coin peaks: sets of coins along an arc that rises from the water surface to the zone's
 * height and comes back down, to be collected with a jump. Like CoinLineSpawner, a zone's values
 * hold from its first occurrence on, one coin is placed per call, and the coins of one peak form a
 * coin set.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	[System.Serializable]
	public class CoinPeakSpawner : BaseSpawner
	{
		[SerializeField]
		protected CoinPeakSpawnInfo[] _spawnInfo;
		private int _spawnZone;

		private bool _isSpawning;
		private int _count;
		private int _maxCount;
		private float _startX;
		private int _currentSet;

		public override void Init(bool attachEvents = false)
		{
			base.Init(false);

			_spawnZone = 0;
			_isSpawning = false;
			_lastObstacleX = (_spawnInfo[_spawnZone].firstOccurenceX - _spawnInfo[_spawnZone].intervalX) / _distanceMultiplier;
		}

		public override void GoldRushStarted()
		{
			_lastObstacleX = Mathf.Max(Manager<GoldRushManager>.Instance.GoldRushEndDistance + 2 - _spawnInfo[_spawnZone].intervalX, _lastObstacleX);
		}

		public override GameObject SpawnObject(float maxDistanceX)
		{
			if (!_isSpawning)
			{
				while (_spawnZone + 1 < _spawnInfo.Length)
				{
					if (_spawnInfo[_spawnZone + 1].firstOccurenceX >= (_lastObstacleX - _obstaclesOffset) * _distanceMultiplier + _spawnInfo[_spawnZone].intervalX)
						break;

					_spawnZone++;
					_lastObstacleX = Mathf.Max(_lastObstacleX, PlayerMovementComponent.Instance.positionCached.x + _viewRange, (_spawnInfo[_spawnZone].firstOccurenceX - _spawnInfo[_spawnZone].intervalX) / _distanceMultiplier);
				}

				if (_lastObstacleX + _spawnInfo[_spawnZone].intervalX / _distanceMultiplier >= maxDistanceX)
					return null;

				_isSpawning = true;
				_currentSet = Manager<CoinSetManager>.Instance.CurrentSetId;
				_count = 0;
				_maxCount = Mathf.Max(Mathf.RoundToInt(_spawnInfo[_spawnZone].count), 1);
				_startX = Mathf.Max(_lastObstacleX + _spawnInfo[_spawnZone].intervalX / _distanceMultiplier, PlayerMovementComponent.Instance.positionCached.x + _viewRange + 11);
			}

			float newDistX = _startX + _count * _spawnInfo[_spawnZone].distanceX / _distanceMultiplier;

			// t runs from -1 (first coin) to 1 (last coin); the arc is highest at t = 0.
			float t = _maxCount > 1 ? 2f * _count / (_maxCount - 1) - 1f : 0f;
			float posY = _spawnInfo[_spawnZone].height * (1 - t * t);

			_count++;
			_lastObstacleX = newDistX;
			if (_count >= _maxCount)
				_isSpawning = false;

			var baseRect = Manager<DelfinekComponentCache>.Instance.RectTransformCache.Get(_prefab, false).rect;
			Rect posRect = Utility.GetPositionRect(baseRect, newDistX, posY);

			_objectsToDelete.Clear();
			foreach (SceneObject aSceneObject in Manager<ObjectManager>.Instance.objectList)
			{
				if (!posRect.Overlaps(aSceneObject.positionRect))
					continue;

				// A coin never replaces an object of the same or higher priority: its place stays empty.
				if (aSceneObject.priority >= _priority)
					return null;

				_objectsToDelete.Add(aSceneObject);
			}

			for (int i = 0; i < _objectsToDelete.Count; i++)
			{
				Manager<ObjectManager>.Instance.RemoveObject(_objectsToDelete[i]);
			}

			var aObject = ObjectPoolManager.CreatePooled(_prefab, new Vector3(newDistX, posY, 0), Quaternion.identity);

			Manager<DelfinekComponentCache>.Instance.SceneObjectCache.Get(aObject, false).priority = _priority;
			Manager<DelfinekComponentCache>.Instance.CoinCache.Get(aObject, false).AddToSet(_currentSet);

			return aObject;
		}

		[System.Serializable]
		protected struct CoinPeakSpawnInfo
		{
			public float firstOccurenceX;
			public float intervalX;
			public float count;
			public float height;
			public float distanceX;
		}
	}
}
