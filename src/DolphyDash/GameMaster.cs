/*
 * Runs the game's flow and holds its state. From the main menu a run goes through the booster
 * screen into gameplay; the player's death opens the continue offer, a continue returns to
 * gameplay, and a refusal (or the pause screen's exit) ends the game and goes back to the menu side
 * (the game-over screen), whose Play button opens the booster screen again. GameStateChanged is
 * raised on every switch, GameStarted when a run begins and GameEnded when it is over.
 */
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class GameMaster : Manager<GameMaster>
	{
		public static BetterEvent<eGameState> GameStateChanged = new BetterEvent<eGameState>(10);
		public static BetterEvent GameStarted = new BetterEvent(10);
		public static BetterEvent GameEnded = new BetterEvent(10);

		public eGameState gameState { get; private set; }

		protected override void Initialize()
		{
			base.Initialize();
			gameState = eGameState.eGameState_MainMenu;
		}

		/// <summary>
		/// The Play button of the main menu and of the game-over screen: the player is reset and
		/// picks the boosters for the next run.
		/// </summary>
		public void OpenBoosterScreen()
		{
			SetState(eGameState.eGameState_BoosterScreen);
		}

		/// <summary>
		/// The booster screen's Play button: the skin's perks and the equipped boosters are applied
		/// first (the head start must be known before the world is spawned), then the run starts.
		/// </summary>
		public void StartGame()
		{
			BoostersManager.ResetBoosters();
			BoostersManager.ApplySkinBonusesAndBoosters();

			GameStarted.Invoke();
			SetState(eGameState.eGameState_Gameplay);
		}

		/// <summary>
		/// Called by PlayerHealthComponent once every Died listener has run (they still see the
		/// gameplay state): the continue offer opens.
		/// </summary>
		public void PlayerDied()
		{
			SetState(eGameState.eGameState_Continue);
			Manager<ContinueManager>.Instance.OfferContinue();
		}

		/// <summary>
		/// Called by ContinueManager when the continue countdown is over: the run goes on.
		/// </summary>
		public void ContinueGame()
		{
			SetState(eGameState.eGameState_Gameplay);
		}

		/// <summary>
		/// Ends the run (continue refused or game quit from the pause screen). The caller opens the
		/// game-over screen.
		/// </summary>
		public void GameOver()
		{
			GameEnded.Invoke();
			PersistentStorage.Save();
			SetState(eGameState.eGameState_MainMenu);
		}

		private void SetState(eGameState state)
		{
			gameState = state;
			GameStateChanged.Invoke(state);
		}
	}
}
