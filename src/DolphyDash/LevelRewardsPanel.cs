/*
 * Panel that shows the quest manager's current level number, read again each time the panel is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.Common.GUI;
using Zalvevex.Common;
using TMPro;
using DG.Tweening;


namespace Zalvevex.DolphyDash
{
	public class LevelRewardsPanel : Panel
	{
		[SerializeField]
		private TextMeshProUGUI _level;

		private void OnEnable ()
		{
			_level.SetText(DolphyDashQuestManager.Instance.Level.Level.ToString());
		}

		// Update is called once per frame
		private void Update ()
		{
		
		}
	}
}
