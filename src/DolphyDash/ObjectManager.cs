/*
 * Keeps every spawned world object in an overall list and also in either an obstacle list or a
 * pickup list. Each frame it fills the world up to a spawn horizon ahead of the player by asking
 * the active gameplay config's spawners for objects until they return null. Update drives spawning
 * and detects the end of a shark attack. Restart, gold rush start and continue are event handlers
 * registered in Start that clear or convert objects. Every spawn path adds the object to
 * objectList and one sublist, and objects must be dropped through RemoveObject or RemoveObjects so
 * all three lists stay in step with the pool.
 */
using System.Collections.Generic;
using Opencoding.CommandHandlerSystem;
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	/// <summary>
	/// Creates and destroys all objects in the game world (obstacles, coins, power ups, etc)
	/// Also triggers off sharknado start/end
	/// </summary>
	public class ObjectManager : Manager<ObjectManager>
	{
		/// <summary>
		/// Raised when all objects have been removed from the world
		/// </summary>
		public static BetterEvent ObjectsRemoved = new BetterEvent(10);

		/// <summary>
		/// Raised when shark attack starts
		/// </summary>
		public static BetterEvent SharkAttackStarted = new BetterEvent(10);

		/// <summary>
		/// Raised when shark attack ends
		/// </summary>
		public static BetterEvent SharkAttackEnded = new BetterEvent(10);

		/// <summary>
		/// Raised when manual spawning ended, argument: float offset
		/// </summary>
		public static BetterEvent<float> ManualSpawningEnded = new BetterEvent<float>(10);

		/// <summary>
		/// Raised when obstacle was spawned, argument: object
		/// </summary>
		public static BetterEvent<GameObject> ObstacleSpawned = new BetterEvent<GameObject>(10);

		/// <summary>
		/// All active objects currently in the world
		/// </summary>
		[HideInInspector] public List<SceneObject> objectList;

		/// <summary>
		/// All obstacles currently in the world
		/// </summary>
		[HideInInspector] public List<SceneObject> obstacleList;

		/// <summary>
		/// All coins/power ups currently in the world
		/// </summary>
		[HideInInspector] public List<SceneObject> pickupList;

		/// <summary>
		/// Position along X axis when shark attack ends
		/// </summary>
		private float _sharkAttackEndPosition = 0;

		/// <summary>
		/// Coin prefab instance
		/// </summary>
		private GameObject _coinPrefab;

		/// <summary>
		/// Base obstacle prefab
		/// </summary>
		private GameObject _baseObstacle;

		/// <summary>
		/// Defines on what distance objects will be spawned
		/// </summary>
		private float _obstaclesOffset = 0;

		/// <summary>
		/// Disables auto obstacle spawning
		/// Used by Wall tutorial scene
		/// </summary>
		private bool _isManualSpawning;

		/// <summary>
		/// Disables auto obstacle spawning
		/// Used by Wall tutorial scene
		/// </summary>
		public bool IsManualSpawning
		{
			get { return _isManualSpawning; }
			set
			{
				// Only a real change acts, so setting false twice neither moves the offset nor
				// raises the event again.
				if (_isManualSpawning != value)
				{
					_isManualSpawning = value;

					if (!_isManualSpawning)
					{
						// Leaving manual mode stores the player's current x as the spawn offset,
						// which Update adds to the player's position; ending at x 50 and later
						// standing at 60 puts the horizon at 110 plus the forward distance term.
						_obstaclesOffset = PlayerMovementComponent.Instance.positionCached.x;

						ManualSpawningEnded.Invoke(_obstaclesOffset);
					}
				}
			}
		}

        private float[] _harmonicFrequencies = new float[3];
        private float[] _harmonicAmplitudes = new float[3];
        private float[] _harmonicOffsets = new float[3];

		#region Unity methods.
		protected override void Awake()
		{
			base.Awake();

			// Capacities are preallocated so the lists do not have to regrow during play.
			this.objectList = new List<SceneObject>(700);
			this.pickupList = new List<SceneObject>(500);
			this.obstacleList = new List<SceneObject>(200);
		}

		private void Start()
		{
			BaseSpawner.Initialise();

			GameMaster.GameStarted.Add(Restart);

			SharknadoSpawner.SharkAttackEnd.Add(SharkAttackEndPosition);
			SharknadoSpawner.SharkAttackStarted.Add(SharkAttackStart);

			GoldRushManager.GoldRushStarted.Add(GoldRushStarted);
			ContinueManager.ContinueCountdownStarted.Add(InitContinue);

			_coinPrefab = Resources.Load<GameObject>("Objects/Fuel");
			_baseObstacle = Resources.Load<GameObject>("Objects/Fugu");

			DelfinekComponentCache.Instance.SceneObjectCache.Get(_coinPrefab, false).priority = 20;

			// Only this first call passes true; Restart reinitialises the same spawners with
			// false.
			InitObjectSpawners(true);
		}
		#endregion

		#region Ingame methods.
		private void InitContinue()
		{
			// On continue, every object less than 25 units ahead of the player is dashed,
			// including everything behind the player.
			ClearObjectsAtDistance(PlayerMovementComponent.Instance.transformCached.position.x + 25);
		}

		public void ClearObjectsAtDistance(float maxPositionX)
		{
			// The index only moves on when an object is kept, so this loop relies on Dashed taking
			// the object out of objectList; otherwise the same entry is visited again.
			for (int i = 0; i < this.objectList.Count; )
			{
				if (this.objectList[i].transform.position.x < maxPositionX)
					this.objectList[i].Dashed(false);
				else
					i += 1;
			}
		}

		private void GoldRushStarted()
		{
			for (var i = 0; i < this.pickupList.Count; )
			{
				// A pickup is removed only when it is at least view range plus 2 ahead of the
				// player and no further than the gold rush end; visible pickups and those past the
				// end stay. Example: with the player at 100 and a view range of 20, pickups from
				// 122 up to the end distance are removed.
				if (!(this.pickupList[i].transformCached.localPosition.x <
					  PlayerMovementComponent.Instance.positionCached.x + Consts.GameplayParameters.viewRange + 2))
					if (this.pickupList[i].transformCached.localPosition.x <=
						GoldRushManager.Instance.GoldRushEndDistance)
					{
						RemoveObject(this.pickupList[i]);
						continue;
					}
				i += 1;
			}

			// Obstacles beyond the gold rush end plus 3 are kept unless they are rocket obstacles;
			// every other obstacle is handled below.
			for (int i = 0; i < this.obstacleList.Count; )
			{
				if (obstacleList[i].transformCached.localPosition.x >
					GoldRushManager.Instance.GoldRushEndDistance + 3 &&
					obstacleList[i].type != SceneObject.ObjectType.RocketObstacle)
				{
					i += 1;
					continue;
				}

				// Visible obstacles become a coin at their position and are dashed, while those
				// not yet in view go straight back to the pool; i only advances on the skip
				// branch, so both removals must shrink obstacleList.
				if (this.obstacleList[i].transformCached.localPosition.x <
					PlayerMovementComponent.Instance.positionCached.x + Consts.GameplayParameters.viewRange + 2)
				{
					SpawnCoin(this.obstacleList[i].transform.position);
					this.obstacleList[i].Dashed(false);
				}
				else
					RemoveObject(this.obstacleList[i]);
			}

            // Each spawner is then told that the gold rush started.
            GameConfigManager.Instance.GameplayConfig.goldRushSpawner.GoldRushStarted();
			GameConfigManager.Instance.GameplayConfig.sharknadoSpawner.GoldRushStarted();
			GameConfigManager.Instance.GameplayConfig.coinPeakSpawner.GoldRushStarted();
			GameConfigManager.Instance.GameplayConfig.coinLineSpawner.GoldRushStarted();

			for (var i = 0; i < GameConfigManager.Instance.GameplayConfig.spawnData.Length; i++)
			{
				GameConfigManager.Instance.GameplayConfig.spawnData[i].GoldRushStarted();
			}
		}

        public void SpawnCoin(Vector3 position, bool normalize = false)
        {
            // With normalize, x is divided by the distance multiplier, so 30 with a multiplier of
            // 2 becomes 15.
            if (normalize)
            {
                position.x = position.x / GameConfigManager.Instance.GameplayConfig.distanceMultiplier;
            }
            
            GameObject obj = ObjectPoolManager.CreatePooled(this._coinPrefab, position, Quaternion.identity);
            SceneObject sceneObject = DelfinekComponentCache.Instance.SceneObjectCache.Get(obj, false);

            // Coins count as pickups.
            this.objectList.Add(sceneObject);
            this.pickupList.Add(sceneObject);
        }

		public void SpawnBaseObstacle(Vector3 position, bool normalize = false)
		{
			if (normalize)
			{
                position.x = position.x / GameConfigManager.Instance.GameplayConfig.distanceMultiplier;
			}

			GameObject obj = ObjectPoolManager.CreatePooled(this._baseObstacle, position, Quaternion.identity);
			SceneObject sceneObject = DelfinekComponentCache.Instance.SceneObjectCache.Get(obj, false);

			this.objectList.Add(sceneObject);
			this.obstacleList.Add(sceneObject);
		}

		private void SharkAttackStart()
		{
			SharkAttackStarted.Invoke();
		}

		private void SharkAttackEndPosition(float endPosition)
		{
			// Zero means no shark attack end is pending, which Update relies on.
			this._sharkAttackEndPosition = endPosition;
		}

		/// <summary>
		/// Spawn objects
		/// </summary>
		private void Update()
		{
			// SharkAttackEnded fires once, when the player passes the stored end, and the reset to
			// 0 stops it repeating on later frames.
			if (this._sharkAttackEndPosition != 0 &&
				PlayerMovementComponent.Instance.positionCached.x > this._sharkAttackEndPosition)
			{
				SharkAttackEnded.Invoke();
				this._sharkAttackEndPosition = 0;
			}

			// The horizon is offset plus player x plus forward distance scaled by acceleration:
			// offset 0, player 100, forward 30 and acceleration 1.5 give 145.
			var maxDistanceX = this._obstaclesOffset + PlayerMovementComponent.Instance.positionCached.x +
                               GameConfigManager.Instance.GameplayConfig.spawnForwardDistance * PlayerMovementComponent.Instance.currentAcceleration;
            // Manual mode skips all automatic spawning, gold rush included.
            if (IsManualSpawning)
				return;

			// Gold rush spawning runs every frame, but the other spawners wait until the horizon
			// passes the gold rush end distance.
			SpawnGoldRush();
			if (maxDistanceX < GoldRushManager.Instance.GoldRushEndDistance)
				return;

			SpawnObjects(maxDistanceX);
		}

		/// <summary>
		/// Event when game restarts
		/// Reinit object and reinit and spawn new objects
		/// </summary>
		public void Restart()
		{
			// Pooled objects are released and listeners told before the spawners reset and the
			// offset is zeroed. Then bSpawnAll fills the world up to spawnForwardDistance in one
			// call.
			RemoveObjects();
			ObjectsRemoved.Invoke();
			InitObjectSpawners();
			this._obstaclesOffset = 0;

			if (!IsManualSpawning)
				SpawnObjects(GameConfigManager.Instance.GameplayConfig.spawnForwardDistance, true);
		}

		private void InitObjectSpawners(bool attachEvents = false)
		{
			for (int i = 0; i < GameConfigManager.Instance.GameplayConfig.spawnData.Length; i++)
			{
				GameConfigManager.Instance.GameplayConfig.spawnData[i].Init(attachEvents);
			}
			GameConfigManager.Instance.GameplayConfig.coinPeakSpawner.Init(attachEvents);
			GameConfigManager.Instance.GameplayConfig.coinLineSpawner.Init(attachEvents);
			GameConfigManager.Instance.GameplayConfig.goldRushSpawner.Init(attachEvents);
			GameConfigManager.Instance.GameplayConfig.sharknadoSpawner.Init(attachEvents);
		}

		private void SpawnObjects(float maxDistanceX, bool bSpawnAll = false)
		{
			// Coin sets are requested further ahead than other objects: SpawnCoinSet adds 10 more,
			// so with a multiplier of 1 they are asked for at the horizon plus 25.
			SpawnCoinSet(GameConfigManager.Instance.GameplayConfig.coinPeakSpawner, maxDistanceX + 15/GameConfigManager.Instance.GameplayConfig.distanceMultiplier, bSpawnAll);
			SpawnCoinSet(GameConfigManager.Instance.GameplayConfig.coinLineSpawner, maxDistanceX + 15/GameConfigManager.Instance.GameplayConfig.distanceMultiplier, bSpawnAll);

			for (var i = 0; i < GameConfigManager.Instance.GameplayConfig.spawnData.Length; i++)
			{
				SpawnObject(GameConfigManager.Instance.GameplayConfig.spawnData[i], maxDistanceX, bSpawnAll);
			}

			// The sharknado spawner gets a single request per call, even with bSpawnAll.
			SpawnSharknado(maxDistanceX);
		}

		private void SpawnGoldRush()
		{
			// Gold rush pieces are requested from the player's transform x plus the forward
			// distance plus 20 over the multiplier, not from the acceleration-scaled horizon.
			var obj = GameConfigManager.Instance.GameplayConfig.goldRushSpawner.SpawnObject(
				PlayerMovementComponent.Instance.transformCached.position.x +
				  GameConfigManager.Instance.GameplayConfig.spawnForwardDistance +  20/GameConfigManager.Instance.GameplayConfig.distanceMultiplier);

			if (obj != null)
			{
				SceneObject sceneObject = DelfinekComponentCache.Instance.SceneObjectCache.Get(obj, false);
				this.objectList.Add(sceneObject);
				this.pickupList.Add(sceneObject);
			}
		}

		private void SpawnCoinSet(BaseSpawner aSpawner, float maxDistanceX, bool bSpawnAll)
		{
			GameObject obj = aSpawner.SpawnObject(maxDistanceX + 10);
			if (obj != null)
			{
				SceneObject sceneObject = DelfinekComponentCache.Instance.SceneObjectCache.Get(obj, false);
				this.objectList.Add(sceneObject);
				this.pickupList.Add(sceneObject);

				// With bSpawnAll, the same spawner is asked again until it returns null, so the
				// recursion ends only when the spawner runs out.
				if (bSpawnAll)
					SpawnCoinSet(aSpawner, maxDistanceX, bSpawnAll);
			}
		}

		private void SpawnObject(ObjectSpawner aSpawner, float maxDistanceX, bool bSpawnAll)
		{
			GameObject obj = aSpawner.SpawnObject(maxDistanceX);

			if (obj != null)
			{
				SceneObject sceneObject = DelfinekComponentCache.Instance.SceneObjectCache.Get(obj, false);
				this.objectList.Add(sceneObject);

				// Anything not typed Pickup goes to obstacleList and raises ObstacleSpawned with
				// its GameObject.
				if (DelfinekComponentCache.Instance.SceneObjectCache.Get(obj, false).type != SceneObject.ObjectType.Pickup)
				{
					this.obstacleList.Add(sceneObject);

					ObstacleSpawned.Invoke(obj);
				}
				else
					this.pickupList.Add(sceneObject);

				if (bSpawnAll)
					SpawnObject(aSpawner, maxDistanceX, bSpawnAll);
			}
		}

		private void SpawnSharknado(float maxDistanceX)
		{
			var obj = GameConfigManager.Instance.GameplayConfig.sharknadoSpawner.SpawnObject(maxDistanceX);

			if (obj != null)
			{
				SceneObject sceneObject = DelfinekComponentCache.Instance.SceneObjectCache.Get(obj, false);
				this.objectList.Add(sceneObject);
				// Sharknado objects count as obstacles but do not raise ObstacleSpawned.
				this.obstacleList.Add(sceneObject);
			}
		}

		public void RemoveObject(SceneObject aObject)
		{
			// The object is removed from all three lists, so callers need not know which sublist
			// holds it; List.Remove on a missing entry just returns false.
			this.objectList.Remove(aObject);
			this.obstacleList.Remove(aObject);
			this.pickupList.Remove(aObject);

			ObjectPoolManager.DestroyPooled(aObject.gameObjectCached);
		}

		private void RemoveObjects()
		{
			// Every object goes back to the pool before the lists are cleared, because clearing
			// inside the foreach would throw for a changed collection.
			foreach (var obj in this.objectList)
			{
				ObjectPoolManager.DestroyPooled(obj.gameObjectCached);
			}

			this.objectList.Clear();
			this.obstacleList.Clear();
			this.pickupList.Clear();
		}
		#endregion
	}
}
