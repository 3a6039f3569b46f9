/*
 * Where a reward handed to RewardManager.AddReward comes from.
 */
namespace Zalvevex.DolphyDash
{
	public enum RewardOrigin
	{
		LevelUp,
		WheelOfFortune
	}
}
