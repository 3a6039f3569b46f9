/*
 * The places in the game where an ad can be offered; the name is the placement string that the
 * ad configuration enables or not.
 */
namespace Zalvevex.Common
{
	public enum AdPlacements
	{
		RewardedAward
	}
}
