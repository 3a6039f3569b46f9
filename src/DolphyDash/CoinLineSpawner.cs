/*
 * Spawns wavy lines of coins, placing at most one coin per SpawnObject call. A run begins only
 * when its first coin fits before maxDistanceX, and it then continues across later calls until
 * _count passes _maxCount. The zone in _spawnInfo advances with the distance reached. Each coin
 * follows two summed sine waves, and every coin in a run is tagged with one set id from
 * CoinSetManager. A coin is skipped when it overlaps an object of equal or higher priority;
 * lower-priority overlaps are removed from the scene.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	[System.Serializable]
	public class CoinLineSpawner : BaseSpawner
	{
		[SerializeField]
		protected CoinLineSpawnInfo[] _spawnInfo;
		private int _spawnZone;

		private bool _isSpawning;
		private float _count;
		
		private int _maxCount;
		private float _distanceX;
		private float _angle;
		private float _sinAngle;
		private float _startX;
		private float _startY;
		private float _amplitude;
		private float _flyDist;

		private int _currentSet;
		private float[] _harmonicFrequencies = new float[2];
		private float[] _harmonicAmplitudes = new float[2];
		private float[] _harmonicOffsets = new float[2];

		public override void Init(bool attachEvents = false)
		{
			base.Init(false);
			
			_spawnZone = 0;
			// Starts one interval before firstOccurenceX, converted to world units by dividing by
			// _distanceMultiplier, so the first run lands near firstOccurenceX.
			_lastObstacleX = (_spawnInfo[_spawnZone].firstOccurenceX - _spawnInfo[_spawnZone].intervalX) / _distanceMultiplier;
		}

		public override void GoldRushStarted()
		{
			// Only ever moves the last position forward, so the next run starts after the gold
			// rush ends.
			_lastObstacleX = Mathf.Max(Manager<GoldRushManager>.Instance.GoldRushEndDistance + 2 - _spawnInfo[_spawnZone].intervalX, _lastObstacleX);
		}

		public override GameObject SpawnObject(float maxDistanceX)
        {
	        if (!_isSpawning)
	        {
		        // Moves to later zones while the next zone begins before the current progress plus
		        // one interval. Each switch also pushes the last position to at least the edge of
		        // the view.
		        while (_spawnZone + 1 < _spawnInfo.Length)
		        {
			        if (_spawnInfo[_spawnZone + 1].firstOccurenceX >= (_lastObstacleX - _obstaclesOffset) * _distanceMultiplier + _spawnInfo[_spawnZone].intervalX)
				        break;

			        _spawnZone++;
			        _lastObstacleX = Mathf.Max(_lastObstacleX, PlayerMovementComponent.Instance.positionCached.x + _viewRange, (_spawnInfo[_spawnZone].firstOccurenceX - _spawnInfo[_spawnZone].intervalX) / _distanceMultiplier);
		        }
	        
		        // Nothing has changed yet, so a later call with a larger maxDistanceX retries the
		        // same run.
		        if (_lastObstacleX + _spawnInfo[_spawnZone].intervalX / _distanceMultiplier >= maxDistanceX)
			        return null;

		        _isSpawning = true;
		        // The getter increments on each read, so every run gets a new id shared by all of
		        // its coins.
		        _currentSet = Manager<CoinSetManager>.Instance.CurrentSetId;
		        _count = 0;
	        }

	        if (!_isSpawning)
		        return null;
	        
	        var baseRect = Manager<DelfinekComponentCache>.Instance.RectTransformCache.Get(_prefab, false).rect;
	        
	        _objectsToDelete.Clear();

	        Rect posRect;
	        
	        // The first coin goes one interval past the last one, but at least 11 units beyond the
	        // view range. Later coins step by distanceX.
	        float newDistX = _count != 0 ? 
		        _lastObstacleX + _spawnInfo[_spawnZone].distanceX / Manager<GameConfigManager>.Instance.GameplayConfig.distanceMultiplier 
		        : Mathf.Max(_lastObstacleX + _spawnInfo[_spawnZone].intervalX / _distanceMultiplier, PlayerMovementComponent.Instance.positionCached.x + _viewRange + 11);

	        float posY;
	        
	        if (_count == 0)
	        {
		        _startX = newDistX;
		        _startY = _spawnInfo[_spawnZone].amplitude - Manager<GameConfigManager>.Instance.GameplayConfig.targetSwimmingDepth;
		        _maxCount = Mathf.RoundToInt(_spawnInfo[_spawnZone].count);

		        // Example: amplitude 4 and a random factor of 0.3 give harmonics of 1.2 and 2.8.
		        // These add up to the amplitude, so the wave never strays further than that from
		        // _startY.
		        _harmonicAmplitudes[0] = Random.Range(0.2f, 0.5f) * _spawnInfo[_spawnZone].amplitude;
		        _harmonicAmplitudes[1] = _spawnInfo[_spawnZone].amplitude - _harmonicAmplitudes[0];
		        
		        for (int i = 0; i < 2; i++)
		        {
			        // The base frequencies are 0.04 and 0.08, each varied by ±10%, then divided by
			        // the acceleration (at least 1), so the waves stretch out at higher speed.
			        _harmonicFrequencies[i] =
				        Random.Range(0.9f, 1.1f) * (0.04f + 0.04f * i) /
				        Mathf.Max(PlayerMovementComponent.Instance.currentAcceleration, 1);
			        _harmonicOffsets[i] = Random.Range(0, 2 * Mathf.PI);
		        }
	        }

	        posY = _startY;
	        
	        for (int i = 0; i < 2; i++)
				posY += _harmonicAmplitudes[i] * Mathf.Sin(Mathf.PI * (newDistX - _startX) * _harmonicFrequencies[i] + _harmonicOffsets[i]);
					
	        posRect = Utility.GetPositionRect(baseRect, newDistX, posY);

	        foreach (SceneObject aSceneObject in Manager<ObjectManager>.Instance.objectList)
	        {
		        if (!posRect.Overlaps(aSceneObject.positionRect))
			        continue;
				
		        // The blocked slot still counts and moves _lastObstacleX, so the line keeps its
		        // spacing with a gap.
		        if (aSceneObject.priority >= _priority)
		        {
			        _count++;
			        _lastObstacleX = newDistX;
			        if (_count > _maxCount)
				        _isSpawning = false;
			        return null;
		        }
					
		        _objectsToDelete.Add(aSceneObject);
	        }
	        
	        for (int i = 0; i < _objectsToDelete.Count; i++)
	        {
		        Manager<ObjectManager>.Instance.RemoveObject(_objectsToDelete[i]);
	        }

	        var aObject = ObjectPoolManager.CreatePooled(_prefab, new Vector3(newDistX, posY, 0), Quaternion.identity);
	        _lastObstacleX = newDistX;
	        
	        _count++;
	        
	        // Because the test is "greater than", a run has _maxCount + 1 slots; count 3 gives
	        // slots 0 to 3.
	        if (_count > _maxCount)
		        _isSpawning = false;
	        
	        Manager<DelfinekComponentCache>.Instance.SceneObjectCache.Get(aObject, false).priority = _priority;
	        Manager<DelfinekComponentCache>.Instance.CoinCache.Get(aObject, false).AddToSet(_currentSet);

	        return aObject;
        }

		[System.Serializable]
		protected struct CoinLineSpawnInfo
		{
			public float firstOccurenceX;
			public float intervalX;
			public float count;
			public float amplitude;
			public float distanceX;
		}
	}
}
