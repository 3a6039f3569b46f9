/*
 * Where boosters come into the player's inventory from outside the shop: rewards (level-up and
 * wheel prizes) add their count of a booster through AddBooster.
 */
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class BoosterStore : Manager<BoosterStore>
	{
		public void AddBooster(Booster booster, int count)
		{
			Manager<BoosterInventoryManager>.Instance.AddToInventory(booster, count);
		}
	}
}
