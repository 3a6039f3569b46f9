/*
 * One player as the game server knows it: the name, the best score and, in a leaderboard, the
 * place. The server fills it from JSON; ServerHighscoreList numbers the places.
 */
namespace Zalvevex.Common
{
	[System.Serializable]
	public class User
	{
		public string Name;
		public int Highscore;
		public int PlaceNo;
	}
}
