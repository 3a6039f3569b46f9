/*
 * The list of active quests in the quests panel: one QuestUIElement row per quest.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvevex.Common;
using Zalvevex.Common.GUI;

namespace Zalvevex.DolphyDash
{
	public class QuestList : ScrolledList<QuestImplementation>
	{
		public List<QuestUIElement> Elements
		{
			get { return _elements.OfType<QuestUIElement>().ToList(); }
		}
	}
}
