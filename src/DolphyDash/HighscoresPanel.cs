/*
 * When the panel opens, it refreshes the server highscore list, reports a "Highscores" screen
 * visit to analytics and lets SetUsernameManager show its prompt if it decides one is needed.
 */
using DG.Tweening;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
	public class HighscoresPanel : Panel
	{
		[SerializeField] ServerHighscoreList _list;
		

		public override void OnOpen()
		{
			base.OnOpen();

			_list.Refresh();
			Manager<AnalyticsManager>.Instance.ScreenVisit("Highscores", null);

            SetUsernameManager.ShowIfNeeded();

		}
	}
}
