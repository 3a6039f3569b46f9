/*
 * A row of the quests summary after a run: a quest completed in the run, with its description and
 * reward. Show places it in the summary's container with the checkmark still hidden; the summary's
 * animation shows the checkmark.
 */
using TMPro;
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class CompletedQuestElement : MonoBehaviour
	{
		public Transform Checkmark;

		[SerializeField]
		protected TextMeshProUGUI _description;

		[SerializeField]
		protected TextMeshProUGUI _reward;

		public void Show(QuestImplementation quest, Transform parent)
		{
			transform.SetParent(parent, false);
			_description.SetText(quest.ToString());
			_reward.SetText(quest.Specification.reward);
			Checkmark.gameObject.SetActive(false);
			gameObject.SetActive(true);
		}
	}
}
