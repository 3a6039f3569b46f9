/*
 * Default game-state manager whose gameplay check returns false unless a subclass overrides it.
 */
using UnityEngine;

namespace Zalvevex.Common
{
	public class GameStateManager : Manager<GameStateManager>
	{
		public virtual bool IsGameplayOn()
		{
			return false;
		}
	}
}
