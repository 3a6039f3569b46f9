/*
 * Gameplay counts as on only after bootstrapping finishes and the game master enters gameplay.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class DolphinGameStateManager : GameStateManager
	{
		public override bool IsGameplayOn()
		{
			return BootStrapper.IsDone && GameMaster.Instance.gameState == eGameState.eGameState_Gameplay;
		}
	}
}
