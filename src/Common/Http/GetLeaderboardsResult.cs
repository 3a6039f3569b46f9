/*
 * Carries downloaded leaderboard data: a list of top users, a position and a players count.
 */
using System.Collections.Generic;

namespace Zalvevex.Common.Http
{
	public class GetLeaderboardsResult
	{
		public List<User> TopPlayers;

		public int PlayerPosition;
		public int PlayersCount;
	}
}
