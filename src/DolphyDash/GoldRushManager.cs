/*
 * Runs the gold-rush bonus phase. Each CollectShard call counts a shard. At three shards the
 * player becomes immortal, input stops, time freezes, and GoldRushWillStart fires. When the pickup
 * animation ends, time resumes and StartGoldRush runs 0.1s later: it turns input back on, stores
 * the rush count, and sets the end distance and the target speed. Update ends the rush near that
 * distance, and FixedUpdate eases the speed multiplier toward its target. GameStarted resets the
 * shard count and the rush state.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class GoldRushManager : Manager<GoldRushManager>
	{
		public static BetterEvent GoldRushWillStart = new BetterEvent(10);
		public static BetterEvent GoldRushStarted = new BetterEvent(10);
		public static BetterEvent GoldRushEnded = new BetterEvent(10);
		public static BetterEvent<Vector3> ShardCollected = new BetterEvent<Vector3>(10);
		
		private const int MAX_SHARDS = 3;
		
		public int CurrentShard { get; private set; }

		public bool IsGoldRush { get; private set; }
		
		public float GoldRushEndDistance { get; private set; }
		public float GoldRushActualDistance { get; private set; }
		
		public float GoldRushSpeedMultiplier { get; private set; }
		private float _goldRushTargetSpeedMultiplier = 1.0f;
		
		private int _goldRushesCount;
		private const string _goldRushes = "goldRushes";

		public float goldRushDistance = 71.0f;
		public float speedMultiplier = 1.8f;
		public float safeDistance = 10f;

		/// <summary>
		/// The round argument is ignored; the count is always 3.
		/// </summary>
		public int ShardsCount(int round)
		{
			return MAX_SHARDS;
		}

		public int GoldRushes => _goldRushesCount;

		protected override void Initialize()
		{
			_goldRushesCount = PersistentStorage.GetInt(_goldRushes, 0);
			
			GameMaster.GameStarted.Add(GameStarted);
			GoldRushIcon.GoldRushPickupAnimEnded.Add(GoldRushPickupAnimEnded);
			
			base.Initialize();
		}

		private void GoldRushPickupAnimEnded()
		{
			// Only the animation for the final shard starts the rush.
			if (CurrentShard >= MAX_SHARDS)
			{
				Manager<TimeManager>.Instance.RemoveSloMo(0);
				Invoke(nameof(StartGoldRush), 0.1f);
			}
		}

		private void GameStarted()
		{
			_goldRushTargetSpeedMultiplier = 1.0f;
			GoldRushSpeedMultiplier = 1.0f;
			
			CurrentShard = 0;
			GoldRushEndDistance = 0;
			IsGoldRush = false;
		}

		public void CollectShard(Vector3 position)
		{
			CurrentShard += 1;
			
			ShardCollected.Invoke(position);
			
			if (CurrentShard >= MAX_SHARDS)
			{
				Manager<PlayerHealthComponent>.Instance.IsImmortal = true;
				Manager<GameplayInput>.Instance.InputEnabled = false;
				Manager<TimeManager>.Instance.ApplySloMo(0);
				GoldRushWillStart.Invoke();
			}
		}
		
		private void Update()
		{
			// Ends the rush one fifth of the view range before the end distance.
			if (IsGoldRush && PlayerMovementComponent.Instance.positionCached.x >= GoldRushEndDistance - Consts.GameplayParameters.viewRange / 5.0f)
			{
				IsGoldRush = false;
				GoldRushEnded.Invoke();
				_goldRushTargetSpeedMultiplier = 1.0f;
			}
		}

		private void FixedUpdate()
		{
			// With a fixed step of 0.02s, each step closes 10% of the remaining gap, so the speed
			// eases in and out.
			GoldRushSpeedMultiplier = Mathf.Lerp(GoldRushSpeedMultiplier, _goldRushTargetSpeedMultiplier,
				5.0f * Time.fixedDeltaTime);
		}

		private void StartGoldRush()
		{
			Manager<GameplayInput>.Instance.InputEnabled = true;

			_goldRushesCount++;
			PersistentStorage.SetInt(_goldRushes, _goldRushesCount);
			
			// Example: with goldRushDistance 71, acceleration 1 and distanceMultiplier 2, this
			// gives 71 × 1.025 / 2 − 0 = 36.39. Higher acceleration lengthens the first term and
			// subtracts 32 for each unit above 1.
			GoldRushActualDistance = (goldRushDistance * (PlayerMovementComponent.Instance.currentAcceleration + 0.025f) / Manager<GameConfigManager>.Instance.GameplayConfig.distanceMultiplier) - 32.0f * (PlayerMovementComponent.Instance.currentAcceleration - 1.0f);
			GoldRushEndDistance = PlayerMovementComponent.Instance.positionCached.x + GoldRushActualDistance;
			IsGoldRush = true;
			CurrentShard = 0;
			_goldRushTargetSpeedMultiplier = speedMultiplier;
			
			GoldRushStarted.Invoke();
		}
	}
}
