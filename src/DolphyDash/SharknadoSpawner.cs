/*
 * Spawns shark attacks: from time to time (the zones give where the first attack comes and the
 * distance between attacks) a row of sharks at random heights, one shark per call.
 * SharkAttackStarted is raised when an attack begins to spawn and SharkAttackEnd with the x past
 * which the attack is over (0: the attack was called off by a gold rush).
 */
using System;
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	[Serializable]
	public class SharknadoSpawner : BaseSpawner
	{
		public static BetterEvent SharkAttackStarted = new BetterEvent(10);
		public static BetterEvent<float> SharkAttackEnd = new BetterEvent<float>(10);

		[SerializeField] protected AnchorPoint _minY;
		[SerializeField] protected AnchorPoint _maxY;
		[SerializeField] protected ObjectSpawnInfo[] _spawnInfo;
		[SerializeField] protected int _sharksCount = 8;
		[SerializeField] protected float _sharksDistanceX = 6;

		private int _spawnZone;
		private bool _isAttackPlanned;
		private bool _isAttacking;
		private float _attackStartX;
		private int _count;

		public override void Init(bool attachEvents = false)
		{
			base.Init(false);

			_spawnZone = 0;
			_isAttackPlanned = false;
			_isAttacking = false;
			_lastObstacleX = (_spawnInfo[_spawnZone].firstOccurenceX - _spawnInfo[_spawnZone].minDistanceX) / _distanceMultiplier;
		}

		public override void GoldRushStarted()
		{
			if (_isAttacking)
			{
				_isAttacking = false;
				SharkAttackEnd.Invoke(0);
			}

			_isAttackPlanned = false;
			_lastObstacleX = Mathf.Max(Manager<GoldRushManager>.Instance.GoldRushEndDistance + Manager<GoldRushManager>.Instance.safeDistance + 2 - _spawnInfo[_spawnZone].minDistanceX, _lastObstacleX);
		}

		public override GameObject SpawnObject(float maxDistanceX)
		{
			if (!_isAttacking)
			{
				if (!_isAttackPlanned && !PlanAttack())
					return null;

				if (_attackStartX >= maxDistanceX)
					return null;

				_isAttackPlanned = false;
				_isAttacking = true;
				_count = 0;
				SharkAttackStarted.Invoke();
				SharkAttackEnd.Invoke(AttackEndX());
			}

			float x = _attackStartX + _count * _sharksDistanceX / _distanceMultiplier;
			if (x >= maxDistanceX)
				return null;

			_count++;
			if (_count >= _sharksCount)
			{
				_isAttacking = false;
				_lastObstacleX = AttackEndX();
			}

			float minDepth = _minY.anchor == AnchorType.WaterBottom ? Manager<GameConfigManager>.Instance.GameplayConfig.waterDepth : 0;
			float maxDepth = _maxY.anchor == AnchorType.WaterBottom ? Manager<GameConfigManager>.Instance.GameplayConfig.waterDepth : 0;
			float y = Mathf.Round(UnityEngine.Random.Range(_minY.distance - minDepth, _maxY.distance - maxDepth) / _gridY) * _gridY;

			Rect prefabRect = Manager<DelfinekComponentCache>.Instance.RectTransformCache.Get(_prefab, false).rect;
			Rect objectRect = Utility.GetPositionRect(prefabRect, x, y);

			_objectsToDelete.Clear();
			foreach (var obstacle in Manager<ObjectManager>.Instance.objectList)
			{
				if (!objectRect.Overlaps(obstacle.positionRect))
					continue;

				// A shark does not push away what the player has seen or what matters more: that
				// place in the row stays empty.
				if (obstacle.wasSeen || obstacle.priority >= _priority)
					return null;

				_objectsToDelete.Add(obstacle);
			}

			foreach (var obstacle in _objectsToDelete)
			{
				Manager<ObjectManager>.Instance.RemoveObject(obstacle);
			}

			var result = ObjectPoolManager.CreatePooled(_prefab, new Vector3(x, y), Quaternion.identity);
			Manager<DelfinekComponentCache>.Instance.SceneObjectCache.Get(result, false).priority = _priority;
			return result;
		}

		/// <summary>
		/// Picks where the next attack starts; false when the current zone has no attacks.
		/// </summary>
		private bool PlanAttack()
		{
			while (_spawnZone + 1 < _spawnInfo.Length)
			{
				if (_spawnInfo[_spawnZone + 1].firstOccurenceX >= (_lastObstacleX - _obstaclesOffset) * _distanceMultiplier + _spawnInfo[_spawnZone].minDistanceX && _spawnInfo[_spawnZone].maxDistanceX != 0)
					break;
				_spawnZone++;
				_lastObstacleX = Mathf.Max(_lastObstacleX, PlayerMovementComponent.Instance.positionCached.x + _viewRange,
					(_spawnInfo[_spawnZone].firstOccurenceX - _spawnInfo[_spawnZone].minDistanceX) / _distanceMultiplier);
			}

			if (_spawnInfo[_spawnZone].maxDistanceX <= 0)
				return false;

			_attackStartX = Mathf.Max(
				_lastObstacleX + UnityEngine.Random.Range(_spawnInfo[_spawnZone].minDistanceX, _spawnInfo[_spawnZone].maxDistanceX) / _distanceMultiplier,
				PlayerMovementComponent.Instance.positionCached.x + _viewRange + 5);
			_isAttackPlanned = true;
			return true;
		}

		private float AttackEndX()
		{
			return _attackStartX + (_sharksCount - 1) * _sharksDistanceX / _distanceMultiplier;
		}
	}
}
