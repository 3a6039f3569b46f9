/*
 * The game server's social side: the leaderboard of the best players with the logged-in player's
 * place and the number of players.
 */
using System;
using Zalvevex.Common.Http;

namespace Zalvevex.Common.HttpClient
{
	public class SocialService : Manager<SocialService>
	{
		public void GetLeaderboards(int count, Action<string, GetLeaderboardsResult> callback)
		{
			RequestRunner.Instance.Send("leaderboard?device=" + Uri.EscapeDataString(UserManager.Instance.DeviceId) + "&count=" + count, callback);
		}
	}
}
