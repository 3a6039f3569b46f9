/*
 * Kind of a Reward: currency, one of the three boosters, a skin, wheel spins or a booster pack.
 * The Reward's value holds the amount, or the skin's name for Skin.
 */
namespace Zalvevex.DolphyDash
{
	public enum RewardType
	{
		SoftCurrency,
		HardCurrency,
		Booster1,
		Booster2,
		Booster3,
		Skin,
		Spin,
		BoostersPack
	}
}
