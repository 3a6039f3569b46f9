/*
 * Places one kind of obstacle ahead of the player, one per SpawnObject call, following the zones
 * in _spawnInfo in order. _spawnZone and _lastObstacleX (the last placed x) carry the progress
 * between calls: Init resets them to the first zone, and GoldRushStarted pushes _lastObstacleX
 * past the gold rush. The file also holds Reward, a reward type paired with a string value.
 */
using System;
using System.Linq;
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	[Serializable]
	public class ObjectSpawner : BaseSpawner
	{
		[SerializeField] protected AnchorPoint _minY;
		[SerializeField] protected AnchorPoint _maxY;
		[SerializeField] protected ObjectSpawnInfo[] _spawnInfo;

		protected int _spawnZone;

		public override GameObject SpawnObject(float maxDistanceX)
		{
			// Moves on to the next zone while the next object would already reach it, or while the
			// current zone spawns nothing (maxDistanceX 0). Each move lifts _lastObstacleX to at
			// least the view edge and the new zone's start, so nothing lands behind the player.
			while (_spawnZone + 1 < _spawnInfo.Length)
			{
				// Compared in metres. With _lastObstacleX 100, offset 0, multiplier 1 and
				// minDistanceX 10, the next object comes at 110 or later: a next zone starting at
				// 120 keeps this zone, one starting at 105 is taken.
				if (_spawnInfo[_spawnZone + 1].firstOccurenceX >= (_lastObstacleX - _obstaclesOffset) * _distanceMultiplier + _spawnInfo[_spawnZone].minDistanceX && _spawnInfo[_spawnZone].maxDistanceX != 0)
					break;
				_spawnZone++;
				_lastObstacleX = Mathf.Max(_lastObstacleX, PlayerMovementComponent.Instance.positionCached.x + _viewRange,
					(_spawnInfo[_spawnZone].firstOccurenceX - _spawnInfo[_spawnZone].minDistanceX) / _distanceMultiplier);
			}

			// Returns null when even the nearest allowed position is beyond maxDistanceX, so a
			// later call retries.
			if (_spawnInfo[_spawnZone].maxDistanceX > 0 && _lastObstacleX + _spawnInfo[_spawnZone].minDistanceX / _distanceMultiplier < maxDistanceX)
			{
				var sceneObject = Manager<DelfinekComponentCache>.Instance.SceneObjectCache.Get(_prefab, false);
				int iteration = 0;
				int priority = sceneObject.priority;
				bool isRocket = sceneObject.type == SceneObject.ObjectType.RocketObstacle;
				Rect prefabRect = Manager<DelfinekComponentCache>.Instance.RectTransformCache.Get(_prefab, false).rect;
				float x;
				float y;
				_objectsToDelete.Clear();
				while (true)
				{
					bool wasCollision = false;
					// The random gap is snapped to the grid. With a draw of 7.3, multiplier 1 and
					// gridX 2, it becomes round(3.65) * 2 = 8.
					x = Mathf.Max(_lastObstacleX + Mathf.Round(UnityEngine.Random.Range(_spawnInfo[_spawnZone].minDistanceX, _spawnInfo[_spawnZone].maxDistanceX) / (_distanceMultiplier * _gridX)) * _gridX,
						PlayerMovementComponent.Instance.transformCached.localPosition.x + _viewRange + 5);
					// During a head start, an object landing from 10 m before to 15 m after the
					// head-start end (30 m after for rockets) is moved 20 m further (35 m for
					// rockets). With an effect of 500 and x 505, x becomes 525.
					if (Manager<DashManager>.Instance.IsHeadStart && x * _distanceMultiplier > Booster.GetEffectOf(BoosterType.BoosterHeadStart) - 10)
					{
						if (x * _distanceMultiplier < Booster.GetEffectOf(BoosterType.BoosterHeadStart) + (!isRocket ? 15 : 30))
						{
							x += (!isRocket ? 20 : 35) / _distanceMultiplier;
						}
					}

					float minWaterDepth = _minY.anchor == AnchorType.WaterBottom ? Manager<GameConfigManager>.Instance.GameplayConfig.waterDepth : 0;
					float maxWaterDepth = _maxY.anchor == AnchorType.WaterBottom ? Manager<GameConfigManager>.Instance.GameplayConfig.waterDepth : 0;
					y = Mathf.Round(UnityEngine.Random.Range(_minY.distance - minWaterDepth, _maxY.distance - maxWaterDepth) / _gridY) * _gridY;

					Rect objectRect = Utility.GetPositionRect(prefabRect, x, y);

					foreach (var obstacle in Manager<ObjectManager>.Instance.objectList)
					{
						if (objectRect.Overlaps(obstacle.positionRect))
						{
							if (obstacle.wasSeen || obstacle.priority >= priority)
							{
								wasCollision = true;
								break;
							}

							_objectsToDelete.Add(obstacle);
						}
					}
					iteration++;
					if (!wasCollision)
						break;

					_objectsToDelete.Clear();
					// After five failed tries, _lastObstacleX creeps forward by one, so the next
					// call searches further ahead.
					if (iteration == 5)
					{
						_lastObstacleX++;
						return null;
					}
				}

				foreach (var obstacle in _objectsToDelete)
				{
					Manager<ObjectManager>.Instance.RemoveObject(obstacle);
				}

				_lastObstacleX = x;
				var result = ObjectPoolManager.CreatePooled(_prefab, new Vector3(x, y), Quaternion.identity);
				var newObstacle = Manager<DelfinekComponentCache>.Instance.SceneObjectCache.Get(result, false);
				newObstacle.priority = _priority;
				return result;
			}

			return null;
		}

		public override void Init(bool attachEvents = false)
		{
			base.Init(false);
			_spawnZone = 0;
			_lastObstacleX = (_spawnInfo[_spawnZone].firstOccurenceX - _spawnInfo[_spawnZone].minDistanceX) / _distanceMultiplier;
		}

		public override void GoldRushStarted()
		{
			// The gold rush end plus the safe distance plus 2 gives the earliest next object.
			// minDistanceX is subtracted because SpawnObject adds it back.
			_lastObstacleX = Mathf.Max(Manager<GoldRushManager>.Instance.GoldRushEndDistance + Manager<GoldRushManager>.Instance.safeDistance + 2 - _spawnInfo[_spawnZone].minDistanceX, _lastObstacleX);
		}

		public override int GetFirstOccurence()
		{
			return (int)_spawnInfo[0].firstOccurenceX;
		}
	}

	[Serializable]
	public struct Reward
	{
		public RewardType type;
		public string value;

		public Reward(RewardType aType, string aValue)
		{
			type = aType;
			value = aValue;
		}

		public Reward GetDoubled()
		{
			// Treats value as an integer amount, so "50" becomes "100".
			int newValue = int.Parse(value) * 2;
			return new Reward(type, newValue.ToString());
		}
	}
}
