/*
 * What a currency purchase paid for; passed to the wallet's purchases and logged with them.
 */
namespace Zalvevex.DolphyDash
{
	public enum CurrencySpentFor
	{
		Skin,
		Booster
	}
}
