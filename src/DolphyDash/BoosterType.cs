/*
 * Every effect a booster or a skin perk can apply to a run. BoostersManager keeps one value per
 * entry, and the boosters data names them.
 */
namespace Zalvevex.DolphyDash
{
	public enum BoosterType
	{
		BoosterDoubleDash,
		BoosterFishMagnet,
		BoosterHeadStart,
		BoosterMagnetLine,
		CoinMultiplier,
		SkinBonusCoinDropChance,
		SkinBonusDashPower,
		SkinBonusSlowDown
	}
}
