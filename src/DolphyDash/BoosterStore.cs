/*
 * Where boosters come into the player's inventory from outside the shop: rewards (level-up and
 * wheel prizes) add one booster each through AddBooster.
 */
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class BoosterStore : Manager<BoosterStore>
	{
		public void AddBooster(Booster booster)
		{
			Manager<BoosterInventoryManager>.Instance.AddToInventory(booster);
		}
	}
}
