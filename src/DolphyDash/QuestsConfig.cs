/*
 * Game config section listing every quest specification the quest manager can hand out.
 */
using System.Collections.Generic;
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	[System.Serializable, CreateAssetMenu]
	public class QuestsConfig : ScriptableObject
	{
		[SerializeField]
		private List<QuestSpecification> quests = new List<QuestSpecification>();

		public List<QuestSpecification> Quests { get { return quests; } }

		/// <summary>
		/// The specification with this quest code, or null.
		/// </summary>
		public QuestSpecification GetQuestByCode(string code)
		{
			return quests.Find(quest => quest.questCode == code);
		}
	}
}
