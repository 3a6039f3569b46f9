/*
 * Singleton manager that decides when ads appear. It holds the AdController, an
 * AdvertisingParameters asset, an IncentivizedAdTimer, and counters for non-incentivized ads and
 * for games since the last one.
 */
using UnityEngine;

namespace Zalvevex.Common
{
	/// <summary>
	/// Decides when to show ads.
	/// </summary>
	public class AdvertisingFlowController : Manager<AdvertisingFlowController>
	{
		private AdController _adController;

		public AdvertisingParameters ConfigParams;
		private IncentivizedAdTimer _timer;
		private int _nonIncentivizedAdsShown;
		private int _gamesSinceLastNonIncentivizedAd;
		private bool _isNonIncentivizedAdReady;

		/// <summary>
		/// On the first run the non-incentivized ads wait FirstRunBlockTimeSec; on later runs the
		/// first one may come at the first game over that counts.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			_adController = Manager<AdController>.Instance;
			_timer = new IncentivizedAdTimer(IncentivizedAdTimerCallback);
			AdvertisingParametersDownloader.Updated.Add(ConfigUpdated);

			if (ConfigParams == null)
				ConfigParams = GetComponent<AdvertisingParameters>();

			if (Manager<FirstRunManager>.Instance.IsFirstRun)
				BlockAdsFor(ConfigParams.FirstRunBlockTimeSec);
			else
				_isNonIncentivizedAdReady = true;
		}

		private void ConfigUpdated()
		{
		}

		public void ShowIncentivizedAd(AdController.RewardedVideoCallback callback = null)
		{
		}

		public bool ShowNonIncentivizedAd(AdController.RewardedVideoCallback callback = null)
		{
			string network = _adController.CurrentProvider.ToString();
			Manager<AnalyticsManager>.Instance.AdOffer(false, network);

			bool shown = _adController.ShowInterstitial();

			if (shown)
			{
				_nonIncentivizedAdsShown++;
				ResetGamesCounter();
				RunIntervalTimer();
			}
			else
			{
				Manager<AnalyticsManager>.Instance.AdFailed(false, network);
			}

			if (callback != null)
				callback(shown);

			return shown;
		}

		public void CacheInterstitial()
		{
		}

		/// <summary>
		/// The interval has passed in time, or, once an ad has been shown, in games.
		/// </summary>
		private bool ShouldDisplayNonIncentivized()
		{
			if (!_adController.IsAdEnabled || !ShouldDisplayNonSkipable())
				return false;

			return _isNonIncentivizedAdReady
				|| (_nonIncentivizedAdsShown > 0 && _gamesSinceLastNonIncentivizedAd >= ConfigParams.NonIncentivizedAdIntervalGames);
		}

		/// <summary>
		/// Only games that reach MinGameProgress count. A continue paid with an ad counts as the
		/// ad of that game.
		/// </summary>
		public void RecordGameOver(int gameProgress, bool continueAdSeen)
		{
			if (continueAdSeen)
			{
				ResetGamesCounter();
				RunIntervalTimer();
				return;
			}

			if (gameProgress < ConfigParams.MinGameProgress)
				return;

			GamesSinceLastAdIncrement();

			if (ShouldDisplayNonIncentivized())
				ShowNonIncentivizedAd();
		}

		public void BlockAdsFor(float sec)
		{
			_isNonIncentivizedAdReady = false;
			_timer.RunTimer(sec);
		}

		/// <summary>
		/// Virtual so that a subclass can tighten the rule; the base allows every non-skipable and
		/// skipable video.
		/// </summary>
		protected virtual bool ShouldDisplayNonSkipable() { return true; }

		protected virtual bool ShouldDisplaySkipable() { return true; }

		private void ResetGamesCounter()
		{
			_gamesSinceLastNonIncentivizedAd = 0;
		}

		private void GamesSinceLastAdIncrement()
		{
			_gamesSinceLastNonIncentivizedAd++;
		}

		private void IncentivizedAdTimerCallback()
		{
			_isNonIncentivizedAdReady = true;
		}

		private void RunIntervalTimer()
		{
			BlockAdsFor(ConfigParams.NonIncentivizedAdIntervalSec);
		}
	}
}
