/*
 * The reward icons of a level row: one pooled icon per reward that is not a skin (skins have their
 * own icons), set by its RewardIcon.
 */
using System.Collections.Generic;
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class LevelRewardsIcons : Base
	{
		/// <summary>
		/// Icon prefab with a RewardIcon.
		/// </summary>
		[SerializeField]
		private GameObject _rewardIconPrefab;

		private readonly List<GameObject> _icons = new List<GameObject>();

		public void SetRewards(Reward[] rewards)
		{
			foreach (var icon in _icons)
			{
				ObjectPoolManager.DestroyPooled(icon);
			}
			_icons.Clear();

			foreach (var reward in rewards)
			{
				if (reward.type == RewardType.Skin)
				{
					continue;
				}

				var icon = ObjectPoolManager.CreatePooled(_rewardIconPrefab);
				icon.transform.SetParent(transformCached, false);
				icon.GetComponent<RewardIcon>().SetReward(reward);
				_icons.Add(icon);
			}
		}
	}
}
