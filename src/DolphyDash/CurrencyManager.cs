/*
 * The player's wallet, kept in persistent storage: soft currency (fish coins) and hard currency
 * (gems). Adding raises the matching Changed event with the new value. A purchase is refused when
 * the wallet holds less than the price; otherwise it pays, raises the Changed event and
 * PurchaseMade. Gains and spending are logged through AnalyticsHelper. When the storage is loaded
 * again, both Changed events are raised with the loaded values.
 */
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class CurrencyManager : Manager<CurrencyManager>
	{
		private const string SOFT_CURRENCY_STORAGE_KEY = "tbs.delfinek.softCurrency";
		private const string HARD_CURRENCY_STORAGE_KEY = "tbs.delfinek.hardCurrency";

		public static BetterEvent<int> SoftCurrencyChanged = new BetterEvent<int>(10);
		public static BetterEvent<int> HardCurrencyChanged = new BetterEvent<int>(10);
		public static BetterEvent PurchaseMade = new BetterEvent(10);

		public int SoftCurrencyValue { get { return PersistentStorage.GetInt(SOFT_CURRENCY_STORAGE_KEY); } }

		public int HardCurrencyValue { get { return PersistentStorage.GetInt(HARD_CURRENCY_STORAGE_KEY); } }

		protected override void Initialize()
		{
			base.Initialize();
			PersistentStorage.Loaded.Add(Reload);
		}

		// The wallet reloaded from storage (e.g. a cloud copy) is shown again.
		private void Reload()
		{
			SoftCurrencyChanged.Invoke(SoftCurrencyValue);
			HardCurrencyChanged.Invoke(HardCurrencyValue);
		}

		/// <summary>
		/// Adds fish coins (soft currency) to the wallet.
		/// </summary>
		public static void AddFishCoin(int amount)
		{
			Instance.AddSoftCurrency(amount);
		}

		public void AddSoftCurrency(int amount)
		{
			SetSoftCurrency(SoftCurrencyValue + amount);
			AnalyticsHelper.LogSoftCurrency(amount, AnalyticsManager.AcquisitionSource.Earned, null);
		}

		public void AddHardCurrency(int amount)
		{
			SetHardCurrency(HardCurrencyValue + amount);
			AnalyticsHelper.LogHardCurrency(amount, AnalyticsManager.AcquisitionSource.Earned, null);
		}

		public bool PurchaseWithSoftCurrency(int price, CurrencySpentFor spentFor)
		{
			if (SoftCurrencyValue < price)
			{
				return false;
			}

			SetSoftCurrency(SoftCurrencyValue - price);
			AnalyticsHelper.LogSoftCurrencySpent(spentFor, price);
			PurchaseMade.Invoke();
			return true;
		}

		public bool PurchaseWithHardCurrency(int price, CurrencySpentFor spentFor)
		{
			if (HardCurrencyValue < price)
			{
				return false;
			}

			SetHardCurrency(HardCurrencyValue - price);
			AnalyticsHelper.LogHardCurrencySpent(spentFor, price);
			PurchaseMade.Invoke();
			return true;
		}

		private void SetSoftCurrency(int value)
		{
			PersistentStorage.SetInt(SOFT_CURRENCY_STORAGE_KEY, value);
			SoftCurrencyChanged.Invoke(value);
		}

		private void SetHardCurrency(int value)
		{
			PersistentStorage.SetInt(HARD_CURRENCY_STORAGE_KEY, value);
			HardCurrencyChanged.Invoke(value);
		}
	}
}
