/*
 * Provides an ad provider that supports no ad type, is never ready, does nothing when asked to
 * provide an ad, and describes itself as a null current provider.
 */
using UnityEngine;

namespace Zalvevex.Common
{
	public class DummyProvider : AdProvider
	{
		public override string ToString()
		{
			return "Null current ad provider";
		}

		public override bool IsSupported(AdType type) { return false; }

		public override void ProvideInterstitial(bool cacheNext = true) { }

		public override void ProvideSkipable(bool cacheNext = true) { }

		public override void ProvideNonSkipable(bool cacheNext = true) { }

		public override bool IsReady(AdType type) { return false; }
	}
}
