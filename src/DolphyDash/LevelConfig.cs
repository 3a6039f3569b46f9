/*
 * Game config section for player levels: the highest level and the rewards for reaching a level.
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	[System.Serializable, CreateAssetMenu]
	public class LevelConfig : ScriptableObject
	{
		[SerializeField]
		private int maxLevel = 50;
		[SerializeField]
		private LevelRewardData[] levelRewards = new LevelRewardData[0];

		public int MaxLevel { get { return maxLevel; } }

		/// <summary>
		/// The rewards for reaching the level, or null when that level gives none.
		/// </summary>
		public LevelRewardData? GetRewardForLevel(int level)
		{
			foreach (var data in levelRewards)
			{
				if (data.Level == level)
				{
					return data;
				}
			}
			return null;
		}
	}
}
