/*
 * The list of the level-rewards screen: each time it is shown, one row per level that gives
 * rewards, from the level config, in level order.
 */
using System.Collections.Generic;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using Zalvevex.DolphyDash;

namespace Zalvevex.Scenes
{
	public class ProgressionLevelRewardsList : ScrolledList<LevelReward>
	{
		private void OnEnable()
		{
			var config = Manager<GameConfigManager>.Instance.LevelConfig;
			var rows = new List<LevelReward>();
			for (int level = 1; level <= config.MaxLevel; level++)
			{
				LevelRewardData? data = config.GetRewardForLevel(level);
				if (data != null)
				{
					rows.Add(new LevelReward(level, data.Value.Rewards.ToArray()));
				}
			}
			LoadView(rows);
		}
	}
}
