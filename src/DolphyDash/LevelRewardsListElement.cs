/*
 * Pairs a level number with its rewards and shows that pair as one row of a scrolled list.
 */
using UnityEngine;
using System.Collections.Generic;
using Zalvevex.Common.GUI;
using TMPro;

namespace Zalvevex.DolphyDash
{
	public struct LevelReward
	{
		public int Level;
		public List<Reward> Rewards;

		public LevelReward (int level, Reward [] rewards)
		{
			Level = level;
			Rewards = new List<Reward> ();
			// A null array gives an empty list rather than a null one, so the ToArray calls in
			// Refresh do not hit null.
			if (rewards != null) {
				foreach (var item in rewards) {
					Rewards.Add (item);
				}
			}
		}
	}

	public class LevelRewardsListElement : ScrolledListElement<LevelReward>
	{
		[SerializeField]
		private TextMeshProUGUI _levelLabel;

		[SerializeField]
		private LevelRewardsIcons _rewardsIcons;

		[SerializeField]
		private LevelSkinsUnlockedIcons _skinsIcons;



		/// <summary>
		/// Both icon widgets get the full reward list and each picks what it shows; the skin widget
		/// keeps only skin rewards.
		/// </summary>
		protected override void Refresh ()
		{
			_levelLabel.SetText (DataCache.Level.ToString());
			_rewardsIcons.SetRewards (DataCache.Rewards.ToArray());
			_skinsIcons.SetSkins (DataCache.Rewards.ToArray());
		}
	}
}
