/*
 * The rewards given when the player reaches one level (an entry of LevelConfig).
 */
using System.Collections.Generic;

namespace Zalvevex.DolphyDash
{
	[System.Serializable]
	public struct LevelRewardData
	{
		public int Level;
		public List<Reward> Rewards;
	}
}
