/*
 * One entry of the boosters config: the booster's effect (type and value) and its price in coins.
 */
using System;

namespace Zalvevex.DolphyDash.Config
{
	[Serializable]
	public class BoosterConfiguration
	{
		public Booster Effect;
		public int Price;

		public void InitResources()
		{
			// Nothing to load: the entry holds only numbers, and the boosters' icons are looked up
			// by sprite id where they are shown.
		}
	}
}
