/*
 * The Appodeal ad network as an AdProvider. No ad network is reachable here: the provider
 * supports every ad type and always has one ready; a request logs one line and shows nothing,
 * and a video counts as watched at once (the network's completion callback to AdController).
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
			return true;
		}

		public override void ProvideInterstitial(bool cacheNext = true)
		{
			Shown(AdType.Interstitial);
		}

		public override void ProvideSkipable(bool cacheNext = true)
		{
			Shown(AdType.VideoSkipable);
			Manager<AdController>.Instance.NotifyRewardedVideoDone(this, true);
		}

		public override void ProvideNonSkipable(bool cacheNext = true)
		{
			Shown(AdType.VideoNonSkipable);
			Manager<AdController>.Instance.NotifyRewardedVideoDone(this, true);
		}

		private void Shown(AdType type)
		{
			Debug.Log("[Appodeal] " + type + " ad shown (nothing to see here)");
		}
	}
}
