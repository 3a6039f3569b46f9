/*
 * A row of the quests list. A copied row keeps no button listeners, so it wires its remove button
 * to its QuestUIElement (which asks for confirmation first), and it names its buttons after its
 * place in the list (Quest1RemoveQuestButton, Quest2SwapQuestButton, ...) so that each row's
 * buttons can be told apart.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.DolphyDash;

namespace Zalvevex.Scenes
{
	public class ProgressionQuestRow : MonoBehaviour
	{
		[SerializeField]
		private Button _removeButton;

		private void Awake()
		{
			_removeButton.onClick.AddListener(GetComponent<QuestUIElement>().RemoveQuest);
		}

		private void Start()
		{
			// The rows this one replaced may still be there, inactive, until the end of the frame.
			int place = 1;
			for (int i = 0; i < transform.GetSiblingIndex(); i++)
			{
				if (transform.parent.GetChild(i).gameObject.activeSelf)
				{
					place++;
				}
			}
			string prefix = "Quest" + place;
			foreach (var button in GetComponentsInChildren<Button>(true))
			{
				button.name = prefix + button.name;
			}
		}
	}
}
