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

		protected override void Initialize()
		{
		}

		private void ConfigUpdated()
		{
		}

		public void ShowIncentivizedAd(AdController.RewardedVideoCallback callback = null)
		{
		}

		public bool ShowNonIncentivizedAd(AdController.RewardedVideoCallback callback = null)
		{
			return true;
		}

		public void CacheInterstitial()
		{
		}

		private bool ShouldDisplayNonIncentivized()
		{
			return true;
		}

		public void RecordGameOver(int gameProgress, bool continueAdSeen)
		{
		}

		public void BlockAdsFor(float sec)
		{
		}

		/// <summary>
		/// Virtual so that a subclass can tighten the rule; the base allows every non-skipable and
		/// skipable video.
		/// </summary>
		protected virtual bool ShouldDisplayNonSkipable() { return true; }

		protected virtual bool ShouldDisplaySkipable() { return true; }

		private void ResetGamesCounter()
		{
		}

		private void GamesSinceLastAdIncrement()
		{
		}

		private void IncentivizedAdTimerCallback()
		{
		}

		private void RunIntervalTimer()
		{
		}
	}
}
