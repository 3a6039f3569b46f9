/*
 * The parts of a finished run's score as ScoreCalculator works them out: coins of the run and from
 * quests, distance, the skins' bonus percent, the highest jump, and the total.
 */
namespace Zalvevex.DolphyDash
{
	public class CumulativeScore
	{
		public int Coins;
		public int CoinsFromQuests;
		public int Distance;
		public int LevelMultiplier;
		public int HighestJump;
		public int TotalScore;
	}
}
