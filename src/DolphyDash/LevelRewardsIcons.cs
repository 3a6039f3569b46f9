/*
 * The reward icons of a level row: one pooled icon per reward that is not a skin (skins have their
 * own icons), showing the reward's sprite and amount.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class LevelRewardsIcons : Base
	{
		/// <summary>
		/// Icon prefab with an Image and a TextMeshProUGUI in it.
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
				icon.GetComponentInChildren<Image>().sprite = Manager<RewardManager>.Instance.GetRewardImage(reward.type);
				icon.GetComponentInChildren<TextMeshProUGUI>().SetText(Manager<RewardManager>.Instance.GetRewardText(reward) ?? string.Empty);
				_icons.Add(icon);
			}
		}
	}
}
