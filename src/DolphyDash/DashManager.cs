/*
 * The dash and the head start. UseDash starts a dash when one is ready: for the gameplay config's
 * dash duration the player moves at the dash speed (the speed multiplier, but never below the
 * minimum speed) and destroys dashable enemies; the dash is ready again after the cooldown, counted
 * from the dash's start. With the double-dash booster two dashes can be used before the cooldown.
 * The head-start booster makes the player dash, invulnerable and without input, from the start of
 * the run to the booster's distance. While a fish-magnet booster is active, the fish within its
 * value of the dolphin fly to it, so that the player picks them up. The destruction effect and
 * sounds are what a dashed object leaves behind.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class DashManager : Manager<DashManager>
	{
		private const float MAGNET_SPEED = 40f;

		public static BetterEvent DashStarted = new BetterEvent(10);
		public static BetterEvent DashEnded = new BetterEvent(10);
		public static BetterEvent HeadStartUsed = new BetterEvent(10);
		public static BetterEvent HeadStartEnded = new BetterEvent(10);

		public GameObject destructionEffect;
		public GameObject destructionSFXAboveWater;
		public GameObject destructionSFXBelowWater;

		private float _dashTimeLeft;
		private float _cooldownLeft;
		private int _dashesLeft;

		public bool IsDashing { get; private set; }
		public bool IsHeadStart { get; private set; }
		public bool HeadStartInputLock { get; private set; }

		/// <summary>
		/// Multiplies the player's speed: 1, or the dash speed during a dash or the head start.
		/// </summary>
		public float DashSpeedMod
		{
			get
			{
				if (!IsDashing && !IsHeadStart)
					return 1f;

				var config = Manager<GameConfigManager>.Instance.GameplayConfig;
				float speed = PlayerMovementComponent.Instance.velocityX * Manager<GoldRushManager>.Instance.GoldRushSpeedMultiplier;
				return speed > 0 ? Mathf.Max(config.dashSpeedMultiplier, config.dashMinSpeed / speed) : config.dashSpeedMultiplier;
			}
		}

		protected override void Initialize()
		{
			base.Initialize();

			GameMaster.GameStarted.Add(GameStarted);
			GameMaster.GameEnded.Add(GameEnded);
			BoostersManager.BoostersApplied.Add(BoostersApplied);
		}

		public bool UseDash()
		{
			if (IsDashing || _dashesLeft == 0)
				return false;

			var config = Manager<GameConfigManager>.Instance.GameplayConfig;

			_dashesLeft--;
			if (_cooldownLeft <= 0)
				_cooldownLeft = config.dashCooldown;

			IsDashing = true;
			_dashTimeLeft = config.dashDuration;
			DashStarted.Invoke();
			return true;
		}

		private void Update()
		{
			float dt = Time.deltaTime;

			if (IsDashing)
			{
				_dashTimeLeft -= dt;
				if (_dashTimeLeft <= 0)
				{
					IsDashing = false;
					DashEnded.Invoke();
				}
			}

			if (_cooldownLeft > 0)
			{
				_cooldownLeft -= dt;
				if (_cooldownLeft <= 0)
					_dashesLeft = MaxDashes();
			}

			if (IsHeadStart && PlayerMovementComponent.Instance.positionCached.x * Manager<GameConfigManager>.Instance.GameplayConfig.distanceMultiplier
				>= BoostersManager.GetCurrentlyAppliedValue(BoosterType.BoosterHeadStart))
			{
				EndHeadStart();
			}

			float magnet = BoostersManager.GetCurrentlyAppliedValue(BoosterType.BoosterFishMagnet);
			if (magnet > 0 && Manager<GameMaster>.Instance.gameState == eGameState.eGameState_Gameplay)
				PullFish(magnet, dt);
		}

		private static void PullFish(float range, float dt)
		{
			Vector3 player = PlayerMovementComponent.Instance.positionCached;
			foreach (var pickup in Manager<ObjectManager>.Instance.pickupList)
			{
				if (pickup is Coin && Vector3.Distance(pickup.transformCached.position, player) < range)
					pickup.transformCached.position = Vector3.MoveTowards(pickup.transformCached.position, player, MAGNET_SPEED * dt);
			}
		}

		private static int MaxDashes()
		{
			return BoostersManager.IsBoosterActive(BoosterType.BoosterDoubleDash) ? 2 : 1;
		}

		private void BoostersApplied()
		{
			_dashesLeft = MaxDashes();

			if (BoostersManager.IsBoosterActive(BoosterType.BoosterHeadStart))
			{
				IsHeadStart = true;
				HeadStartInputLock = true;
				HeadStartUsed.Invoke();
			}
		}

		private void GameStarted()
		{
			IsDashing = false;
			_dashTimeLeft = 0;
			_cooldownLeft = 0;
			_dashesLeft = MaxDashes();
		}

		private void GameEnded()
		{
			IsDashing = false;
			_cooldownLeft = 0;

			if (IsHeadStart)
				EndHeadStart();
		}

		private void EndHeadStart()
		{
			IsHeadStart = false;
			HeadStartInputLock = false;
			HeadStartEnded.Invoke();
		}
	}
}
