/*
 * The player's lives. A run starts with the starting lives; an obstacle hit costs one (LifeLost),
 * and a hit with none left kills the player (Died), after which GameMaster opens the continue offer.
 * While immortal (the gold rush) obstacles do no harm. continued tells that the current death has
 * been bought back: the player is alive again once the continue countdown ends.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class PlayerHealthComponent : Manager<PlayerHealthComponent>
	{
		public static BetterEvent Died = new BetterEvent(10);
		public static BetterEvent LifeLost = new BetterEvent(10);

		[SerializeField]
		protected int _startingLifes = 3;

		public int LifesCount { get; private set; }
		public bool IsAlive { get; private set; }
		public bool IsImmortal { get; set; }
		public bool continued { get; private set; }

		protected override void Initialize()
		{
			base.Initialize();

			ResetHealth();

			GameMaster.GameStateChanged.Add(GameStateChanged);
			GoldRushManager.GoldRushEnded.Add(GoldRushEnded);
			ContinueManager.ContinueCountdownStarted.Add(ContinueCountdownStarted);
			ContinueManager.ContinueCountdownEnded.Add(ContinueCountdownEnded);
		}

		public void LoseLife()
		{
			LifesCount--;
			LifeLost.Invoke();
		}

		public void Die()
		{
			IsAlive = false;
			continued = false;
			Died.Invoke();

			Manager<GameMaster>.Instance.PlayerDied();
		}

		private void GameStateChanged(eGameState state)
		{
			// A new run is prepared on the booster screen.
			if (state == eGameState.eGameState_BoosterScreen)
				ResetHealth();
		}

		private void ResetHealth()
		{
			LifesCount = _startingLifes;
			IsAlive = true;
			IsImmortal = false;
			continued = false;
		}

		private void GoldRushEnded()
		{
			IsImmortal = false;
		}

		private void ContinueCountdownStarted()
		{
			continued = true;
		}

		private void ContinueCountdownEnded()
		{
			IsAlive = true;
		}
	}
}
