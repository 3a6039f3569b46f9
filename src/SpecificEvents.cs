namespace Zalvevex
{
	/// <summary>
	/// <para>These events have specific data format and should always be accompanied by relevant information.</para>
	/// <para>
	///  It is important to call the Event with following Parameters.
	///  (SpecificEvents.score, int increaseAmount, int fullScoreAmount) - The score is increased or decreased by the increaseAmount => fullScoreAmount = current + increaseAmount
	///  (SpecificEvents.level_up) - The player has level up

	///  (SpecificEvents.item_bought, string itemId-ex."item_selfie_stick") - The player bought an item with the given id

	///  (SpecificEvents.item_equiped, string itemSlotId-ex "spine", string itemId-ex."item_selfie_stick") - The player equiped an item to a specific slot
	///  (SpecificEvents.currency_spent, int currencyIndex, long amount) - The player spent currency. currencyIndex is 1 for hard currency and 0 for soft currency.
	///  amount is the amount of currency spent

	///  (SpecificEvents.currency_gain, int currencyIndex, long amount, bool isPurchase) - The player gains currency. currencyIndex is 1 for hard currency and 0 for soft currency. If currency is gained from
	///  a purchase we still send the internal in game value of the purchase. Use isPurchase true if currency is earned from a purchase.

	///  (double_reward_video) - The player Watched an ad to double up the rewards after completing a level

	///  (SpecificEvents.dolphin_shop, string itemId, string actionArg) - The player Clicked to the Dolphin Shop to buy any dolphin

	///  (SpecificEvents.booster_gained, string itemId, string actionArg, int amountOfItemReceived)
	///  
	///  (SpecificEvents.final_score, int finalScore)

	///  (SpecificEvents.should_show_ad, bool flag)
	///  </para>
	/// </summary>

	public class SpecificEvents
	{
		public static string NONE = "none";
		public static string SCORE = "score";
		public static string LEVEL_UP = "level_up";
		public static string ITEM_BOUGHT = "item_bought";
		public static string ITEM_EQUIPED = "item_equiped";
		public static string CONSUMABLE_USED = "consumable_used";
		public static string CURRENCY_SPENT = "currency_spent";
		public static string CURRENCY_GAIN = "currency_gain";
		public static string IN_APP_CURRENCY_GAIN = "in_app_currency_gain";
		public static string GAME_PLAYED = "game_played";
		public static string DOUBLE_REWARD_VIDEO = "double_reward_video";
		public static string DOLPHIN_SHOP = "dolphin_shop";
		public static string BOOSTER_GAINED = "booster_gained";
		public static string FINAL_SCORE = "final_score";
		public static string SHOULD_SHOW_AD = "should_show_ad";
	}
}
