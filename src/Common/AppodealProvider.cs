/*
 * The Appodeal ad network as an AdProvider. No ad network is reachable here: the provider
 * supports every ad type but never has an ad ready, and a request logs one line, shows nothing
 * and tells the listeners there are no more ads.
 */
using UnityEngine;

namespace Zalvevex.Common
{
	public class AppodealProvider : AdProvider
	{
		public override bool IsSupported(AdType type)
		{
			return true;
		}

		public override bool IsReady(AdType type)
		{
			return false;
		}

		public override void ProvideInterstitial(bool cacheNext = true)
		{
			NoAd(AdType.Interstitial);
		}

		public override void ProvideSkipable(bool cacheNext = true)
		{
			NoAd(AdType.VideoSkipable);
		}

		public override void ProvideNonSkipable(bool cacheNext = true)
		{
			NoAd(AdType.VideoNonSkipable);
		}

		private void NoAd(AdType type)
		{
			Debug.Log("[Appodeal] no " + type + " ad to show");
			CallNoMoreAds(type);
		}
	}
}
