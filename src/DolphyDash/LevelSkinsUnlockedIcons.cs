/*
 * Builds one pooled icon for each skin reward under this object, returning the previous icons to
 * the pool before every rebuild.
 */
using UnityEngine;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using System.Collections.Generic;

namespace Zalvevex.DolphyDash
{
	public class LevelSkinsUnlockedIcons : Base
	{
		[SerializeField]
		private GameObject _skinRewardPrefab;

		private List<GameObject> childs = new List<GameObject>();
	
		public void SetSkins (Reward [] aRewards)
		{
			foreach (GameObject obj in childs) {
				Common.ObjectPoolManager.DestroyPooled (obj);
			}
			childs.Clear ();
			foreach (Reward reward in aRewards) {
				if(reward.type == RewardType.Skin) {
					GameObject go = Common.ObjectPoolManager.CreatePooled (_skinRewardPrefab);
					go.transform.SetParent (transformCached);
					// Reset to the prefab's scale because a reused pooled object may carry a scale
					// from its last parent.
					go.transform.localScale = _skinRewardPrefab.transform.localScale;
					// reward.value must be the exact name of a Skin member; Enum.Parse throws on
					// any other string, including null or empty.
					go.GetComponent<SkinIcon> ().SetSkin ((Skin)System.Enum.Parse(typeof(Skin), reward.value));
					childs.Add (go);
				}
			}
		}
	}
}
