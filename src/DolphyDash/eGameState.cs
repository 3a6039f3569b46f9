/*
 * The states of the game that GameMaster switches between: the menus (also the game-over screen),
 * the booster screen before a run, the run itself, and the continue offer after the player's death.
 */
namespace Zalvevex.DolphyDash
{
	public enum eGameState
	{
		eGameState_MainMenu,
		eGameState_BoosterScreen,
		eGameState_Gameplay,
		eGameState_Continue
	}
}
