/*
 * Tracks one run's distance score, highest jump and fish taken, and raises an event whenever one
 * of them changes. Distance comes from the player's x position times the config distance
 * multiplier. When the bonus-coin booster is active, reaching each multiple of a set distance
 * awards a fish with an animation. GameStarted resets all three values.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash 
{
	public class PlayerScoreComponent : Manager<PlayerScoreComponent>
	{
		public static BetterEvent<int> ScoreChanged = new BetterEvent<int>(10);
		public static BetterEvent FishPickedUp = new BetterEvent(10);
		public static BetterEvent<int> FishTakenChanged = new BetterEvent<int>(10);
		public static BetterEvent<float> HighJumpChanged = new BetterEvent<float>(10);
		
		private SecureInt _score;
		private float _highestJump;
		private SecureInt _fishTaken;
		private bool _shouldCount;
		private int _bonusCoinFreq = 0;

		private Transform transformCached;
		
		public int Distance 
		{
			get => (int)_score; 
			set 
			{
				// The check stops ScoreChanged from firing when the value has not changed.
				if ((int)_score == value)
					return;
				
				_score.Value = value;
				ScoreChanged.Invoke((int)_score);
			}
		}

		public float HighestJump
		{
			get => _highestJump;
			set
			{
				_highestJump = value;
				HighJumpChanged.Invoke(_highestJump);
			}
		}

		public int FishTaken
		{
			get => (int)_fishTaken;
			protected set
			{
				_fishTaken.Value = value;
				FishTakenChanged.Invoke((int)_fishTaken);
			}
		}

		protected override void Awake()
		{
			base.Awake();
			
			_score = new SecureInt();
			_fishTaken = new SecureInt();
			
			transformCached = GetComponent<Transform>();
			
			GameMaster.GameStateChanged.Add(OnGameStateChanged);
			GameMaster.GameStarted.Add(StartGame);
			PlayerMovementComponent.PositionChanged.Add(PositionChanged);
			PlayerMovementComponent.JumpPeak.Add(JumpPeak);
			BoostersManager.BoostersApplied.Add(ApplyBoosters);
		}

		private void ApplyBoosters()
		{
			if (BoostersManager.IsBoosterActive(BoosterType.SkinBonusCoinDropChance))
				_bonusCoinFreq = (int)(100.0f / BoostersManager.GetCurrentlyAppliedValue(BoosterType.SkinBonusCoinDropChance));
			else
				_bonusCoinFreq = 0;
		}

		private void JumpPeak(float peakHeight)
		{
			if (peakHeight > HighestJump)
				HighestJump = peakHeight;
		}

		private void PositionChanged(Vector3 position)
		{
			int newDist = (int)(position.x * Manager<GameConfigManager>.Instance.GameplayConfig.distanceMultiplier);
			
			if (newDist == Distance)
				return;

			Distance = newDist;

			// This is a divisibility test, so the coin triggers only on frames where the distance
			// lands exactly on a multiple.
			if (_bonusCoinFreq != 0 && newDist > 0 && (newDist / _bonusCoinFreq) * _bonusCoinFreq == newDist)
			{
				// Maps the player's world position through the viewport into the UI camera's
				// space, where the animation is drawn.
				var aPos = Manager<CameraManager>.Instance.UICamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(transformCached.position));
				CurrencyAnimation.Instance.CurrencyAdded(1, aPos, AnalyticsManager.CurrencyType.Soft, 1);
				
				CollectFish();
			}
		}

		public void CollectFish()
		{
			// The cast truncates the multiplier: a value of 0.5 still gives 1 fish, while 1.0
			// gives 2.
			int mult = (int)(1 * (1.0f + BoostersManager.GetCurrentlyAppliedValue(BoosterType.CoinMultiplier)));
			
			FishTaken += mult;
			FishPickedUp.Invoke();
			
			Manager<CurrencyManager>.Instance.AddSoftCurrency(mult);
		}

		private void OnGameStateChanged(eGameState eState)
		{
			_shouldCount = eState == eGameState.eGameState_Gameplay;
		}

		private void StartGame()
		{
			// Set on the field directly, so no HighJumpChanged event fires on reset.
			_highestJump = 0;
			Distance = 0;
			FishTaken = 0;
		}
	}
}
