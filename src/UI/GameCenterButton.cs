/*
 * Button handlers that open the Game Center achievements or leaderboard window through the shared
 * manager; Click does nothing.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.UI
{
	public class GameCenterButton : MonoBehaviour
	{
		public void Click ()
		{
		
		}

		public void OpenAchivements()
		{
			Manager<GameCenterManager>.Instance.ShowAchievementsWindow();
		}

		public void OpenLeaderboards()
		{
			Manager<GameCenterManager>.Instance.ShowLeaderboardWindow();
		}
	}

}
