/*
 * One row of a server highscore list: the player's place, name and best score.
 */
using TMPro;
using UnityEngine;
using Zalvevex.Common;
using Zalvevex.Common.GUI;

namespace Zalvevex.DolphyDash
{
	public class HighscoreRow : ScrolledListElement<User>
	{
		[SerializeField] protected TextMeshProUGUI _place;
		[SerializeField] protected TextMeshProUGUI _name;
		[SerializeField] protected TextMeshProUGUI _score;

		protected override void Refresh()
		{
			_place.SetText("{0}.", DataCache.PlaceNo);
			_name.SetText(DataCache.Name);
			_score.SetText("{0}", DataCache.Highscore);
		}
	}
}
