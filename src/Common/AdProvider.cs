/*
 * Base class for one ad network: subclasses report which ad types they support and have ready, and
 * show each type. The base routes Provide by type and keeps one parameter set for interstitials
 * and one shared by both video types. It also stamps caching times and raises NoMoreAds for
 * listeners.
 */
using System;
using UnityEngine;

namespace Zalvevex.Common
{
	/// <summary>
	/// Ad provider interface. An AdProvider is an implementation of a given
	/// ad provider. Ex: ChartboostAdProvider.
	/// </summary>
	public abstract class AdProvider : MonoBehaviour
	{
		public string providerId;

		private AdProviderParameters parametersInterstitial = new AdProviderParameters();
		private AdProviderParameters parametersRewarded = new AdProviderParameters();

		public enum AdType
		{
			Interstitial,
			VideoNonSkipable,
			VideoSkipable
		};

		#region Public methods

		/// <summary>
		/// Returns whether an AD type is supported by the provider or not.
		/// </summary>
		/// <param name="type">AD type to test.</param>
		/// <returns></returns>
		public abstract bool IsSupported(AdType type);

		/// <summary>
		/// Provides an ad.
		/// </summary>
		public abstract void ProvideInterstitial(bool cacheNext = true);

		/// <summary>
		/// Provides an ad. Always cacheNext.
		/// </summary>
		public abstract void ProvideSkipable(bool cacheNext = true);

		/// <summary>
		/// Provides an ad. Always cacheNext.
		/// </summary>
		public abstract void ProvideNonSkipable(bool cacheNext = true);

		public event Action<AdType, AdProvider> NoMoreAds;

		public float CachingTimeInterstitial { get; protected set; } = 0 ;
		public float CachingTimeRewarded { get; protected set; } = 0 ;

		/// <summary>
		/// Both VideoSkipable and VideoNonSkipable write and read the rewarded slot, so setting one
		/// overwrites the other.
		/// </summary>
		public void SetParameters(AdType type, AdProviderParameters parameters)
		{
			if (type == AdType.Interstitial)
			{
				parametersInterstitial = parameters;
			}
			else
			{
				parametersRewarded = parameters;
			}
		}

		public AdProviderParameters GetParameters(AdType type)
		{
			return (type == AdType.Interstitial) ? parametersInterstitial : parametersRewarded;
		}

		public bool IsInitialized { get; protected set; } = false;

		/// <summary>
		/// Initialize the provider. Must be called before any Provide.
		/// </summary>
		public virtual void Initialize()
		{
			IsInitialized = true;
		}

		public virtual bool CacheAds( AdType type )
		{
			// Time.time is scaled time since startup, so TimeManager's slow motion affects these
			// stamps. The base records the stamp and returns false.
			if ( type == AdType.Interstitial )
			{
				CachingTimeInterstitial = Time.time;
			}
			else
			{
				CachingTimeRewarded = Time.time;
			}

			return false;
		}

		/// <summary>
		/// Provides an ad of a given type.
		/// </summary>
		/// <param name="type">AD type.</param>
		/// <param name="cacheNext">If set to <c>true</c> cache next.</param>
		public void Provide(AdType type, bool cacheNext = true)
		{
			// Any AdType value outside the three members does nothing.
			if (type == AdType.Interstitial)
			{
				ProvideInterstitial(cacheNext);
			}
			else if (type == AdType.VideoSkipable)
			{
				ProvideSkipable(cacheNext);
			}
			else if (type == AdType.VideoNonSkipable)
			{
				ProvideNonSkipable(cacheNext);
			}
		}

		/// <summary>
		/// Returns whether an Ad is ready or not.
		/// </summary>
		/// <param name="type">AD type.</param>
		/// <returns></returns>
		public abstract bool IsReady(AdType type);

		/// <summary>
		/// Returns Cashing time.
		/// </summary>
		public float GetCachingTime( AdType type )
		{
			return ( type == AdType.Interstitial ) ? CachingTimeInterstitial : CachingTimeRewarded;
		}

		protected void CallNoMoreAds(AdType type)
		{
			// The null check covers the case with no subscribers, where invoking the event would
			// throw.
			if (NoMoreAds != null)
			{
				NoMoreAds(type, this);
			}
		}

		public override string ToString()
		{
			// Returns null when providerId is unset.
			return providerId;
		}

		#endregion
	}
}
