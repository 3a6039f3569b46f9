using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Zalvevex.Common.GUI;

namespace Zalvevex.Common
{
	public class AdProvidersPool
	{
		#region Fields

		/// <summary>
		/// Pool of providers
		/// </summary>
		protected List<AdProvider> _poolInterstitial = new List<AdProvider>();
		protected List<AdProvider> _poolRewarded = new List<AdProvider>();
		/// <summary>
		/// Bucket of providers
		/// </summary>
		protected List<AdProvider> _bucketInterstitial = new List<AdProvider>();
		protected List<AdProvider> _bucketRewarded = new List<AdProvider>();

		public float cachingInterstitialTimeout = 5;
		public float cachingRewardedTimeout = 90;
		/// <summary>
		/// Pool size
		/// </summary>
		protected int _poolSize;

		public AdProvidersPool(int poolSize)
		{
			_poolSize = poolSize;
		}

		public AdProvidersPool(int poolSize, int cachingInterstitialTimeout, int cachingRewardedTimeout)
		: this(poolSize)
		{
			this.cachingInterstitialTimeout = cachingInterstitialTimeout;
			this.cachingRewardedTimeout = cachingRewardedTimeout;
		}

		public AdProvider currentProvider
		{
			get;
			private set;
		}

		#endregion

		#region API

		/// <summary>
		/// Set list of providers
		/// </summary>
		public void SetProviders(ICollection<AdProvider> providers)
		{
			_poolInterstitial.Clear();
			_poolRewarded.Clear();
			_bucketInterstitial.Clear();
			_bucketRewarded.Clear();

			foreach(var provider in providers)
			{
				AddProvider(AdProvider.AdType.Interstitial, provider);
				AddProvider(AdProvider.AdType.VideoNonSkipable, provider);
			}

			UpdatePool();
		}

		protected void AddProvider(AdProvider.AdType type, AdProvider provider)
		{
			AdProviderParameters parameters = provider.GetParameters(type);

			if (provider.IsSupported(type) && parameters.enabled)
				GetBucket(type).Add(provider);
		}

		protected List<AdProvider> GetBucket(AdProvider.AdType type)
		{
			switch (type)
			{
				case AdProvider.AdType.Interstitial:
					return _bucketInterstitial;
				default:
					return _bucketRewarded;
			}
		}

		public void UpdatePool()
		{
			UpdatePool(AdProvider.AdType.Interstitial);
			UpdatePool(AdProvider.AdType.VideoNonSkipable);
		}

		public void UpdatePool(AdProvider.AdType type)
		{
			//Remove old providers
			RemoveTimeoutedProviders(type);

			var pool = GetProvidersPool(type);
			for(var i = pool.Count; i < _poolSize; i++)
				MoveOneToPool(type);

		}

		protected bool InitializeProvider(AdProvider provider)
		{
			try
			{
				if(!provider.IsInitialized)
				{
					provider.Initialize();
					provider.NoMoreAds += RemoveFromPool; //when ad provider has no more ads, it should notify
				}
				return true;
			}
			catch(Exception e)
			{
				Debug.LogErrorFormat("[Ad]ERROR while initializing AdProvider {0}: {1}", provider.providerId, e);
				Manager<AnalyticsManager>.Instance.LogEvent(CommonEvents.AD_PROVIDER_ERROR, "provider", provider.providerId);
				return false;
			}
		}

		/// <summary>
		/// Picks randomly a provider
		/// </summary>
		protected AdProvider PickProvider(List<AdProvider> list, AdProvider.AdType type, Func<AdProvider, bool> filter, bool removeFromList = false)
		{
			var maxBucket = 0;
			var minBucket = int.MaxValue;
			for (int i = 0; i < list.Count; i++)
			{
				try
				{
					var provider = list[i];

					if (filter == null || filter(provider))
					{
						var bucket = provider.GetParameters(type).bucket;
						if (bucket < minBucket)
						{
							maxBucket = 1;
							minBucket = bucket;
						}
						else if (bucket == minBucket)
						{
							++maxBucket;
						}
					}
				}
				catch (Exception e)
				{
					Debug.LogErrorFormat("[Ad]ERROR while filtering providers. Provider: {0}, error: {1}", list[i].providerId, e);
					Manager<AnalyticsManager>.Instance.LogEvent(CommonEvents.AD_PROVIDER_ERROR, "provider", list[i].providerId);
				}
			}

			if (maxBucket == 0)
				return null;

			var index = UnityEngine.Random.Range (0, maxBucket);

			for (int i = 0; i < list.Count; i++)
			{
				try
				{
					var provider = list[i];

					if (filter == null || filter(provider))
					{
						var bucket = provider.GetParameters(type).bucket;
						if (bucket == minBucket)
						{
							if (index == 0)
							{
								var result = list[i];

								if (removeFromList)
									list.RemoveAt(i);

								return result;
							}
							else
								index--;

						}
					}
				}
				catch (Exception e)
				{
					Debug.LogErrorFormat("[Ad]ERROR while filtering providers. Provider: {0}, error: {1}", list[i].providerId, e);
					Manager<AnalyticsManager>.Instance.LogEvent(CommonEvents.AD_PROVIDER_ERROR, "provider", list[i].providerId);
				}
			}
			return null;
		}

		protected AdProvider PickProviderFromBucket(AdProvider.AdType type, Func<AdProvider, bool> filter, bool removeFromBucket = false)
		{
			return PickProvider(GetBucket(type), type, filter, removeFromBucket);
		}

		/// <summary>
		/// Move one randomly picked provider from the bucket into the pool
		/// </summary>
		/// <returns></returns>
		protected bool MoveOneToPool(AdProvider.AdType type)
		{
			var provider = PickProviderFromBucket(type, null, true);
			if(provider != null)
			{
				var providers = GetProvidersPool(type);
				try
				{
					if(!provider.IsInitialized)
					{
						if(!InitializeProvider(provider))
							return false;
					}
					providers.Add(provider);

					provider.CacheAds(type);
					return true;
				}
				catch(Exception e)
				{
					Debug.LogErrorFormat("[Ad]ERROR while moving AdProvider {0} from bucket to pool: {1}", provider.providerId, e);
					Manager<AnalyticsManager>.Instance.LogEvent(CommonEvents.AD_PROVIDER_ERROR, "provider", provider.providerId);
					providers.Remove(provider);
					return false;
				}
			}
			return false;
		}

		protected List<AdProvider> GetProvidersPool(AdProvider.AdType type)
		{
			switch (type)
			{
				case AdProvider.AdType.Interstitial:
					return _poolInterstitial;
				default:
					return _poolRewarded;
			}
		}

		/// <summary>
		/// Remove provider from the pool
		/// </summary>
		protected void RemoveFromPool(AdProvider.AdType type,  AdProvider provider)
		{
			var pool = GetProvidersPool(type);
			//check if the provider was really removed or has already been removed
			bool wasPresent = pool.Remove(provider);
			//if we removed an existing provider, we want to try and add a new one instead
			if (wasPresent)
			{
				//add a new provider to the pull again
				MoveOneToPool(type);
			}
		}

		protected void MoveBackToBucket(AdProvider.AdType type, AdProvider provider)
		{
			var pool = GetProvidersPool(type);
			//check if the provider was really removed or has already been removed
			bool wasPresent = pool.Remove(provider);
			//don't move the provider to the bucket if it wasn't in the pool
			if (wasPresent)
			{
				//add the provider back to bucket
				GetBucket(type).Add(provider);
				//and add a new one to the pool
				MoveOneToPool(type);
			}
		}

		protected void RemoveTimeoutedProviders()
		{
			RemoveTimeoutedProviders(AdProvider.AdType.Interstitial);
			RemoveTimeoutedProviders(AdProvider.AdType.VideoNonSkipable);
		}

		protected float GetCachingTimeout(AdProvider.AdType type)
		{
			switch(type)
			{
				case AdProvider.AdType.Interstitial:
					return cachingInterstitialTimeout;
				default:
					return cachingRewardedTimeout;
			}
		}

		protected void RemoveTimeoutedProviders(AdProvider.AdType type)
		{
			List<AdProvider> pool = GetProvidersPool(type);

			float currentTime = Time.time;

			//We iterate down since some of them will be removed from list
			for(var i = pool.Count - 1; i >=0; i--)
			{
				var timeOut = GetCachingTimeout(type);

				AdProvider provider = pool [i];

				if (provider.GetCachingTime(type) < currentTime - timeOut && !provider.IsReady(type))
					RemoveFromPool(type, provider);
			}
		}

		/// <summary>
		/// Provide advertising from this source. If a provider isn't ready it will be skipped
		/// </summary>
		/// <returns></returns>
		public AdProvider ProvideAd(AdProvider.AdType type)
		{
			UpdatePool(type);

			var provider = PickProvider(GetProvidersPool(type), type, (AdProvider p) => p.IsReady(type));

			if(provider != null)
			{
				provider.Provide(type, cacheNext: false);
				MoveBackToBucket(type, provider);
			}

			return provider;
		}

		#endregion

		#region Virtual functionality

		public override string ToString()
		{
			var result = new StringBuilder();

			result.AppendLine("---- Buckets: (The pool is closed for this ads now) ----");

			result.AppendLine("-- Interstitial bucket: --");
			foreach(var provider in _bucketInterstitial)
				result.AppendLine(provider.ToString());
			result.AppendLine("-- Rewarded videos bucket: --");
			foreach(var provider in _bucketRewarded)
				result.AppendLine(provider.ToString());

			result.AppendLine("---- Pool: ----");

			result.AppendLine("-- Interstitial pool: --");
			foreach(var provider in _poolInterstitial)
				result.AppendLine(provider.ToString());
			result.AppendLine("-- Rewarded videos pool: --");
			foreach(var provider in _poolRewarded)
				result.AppendLine(provider.ToString());

			return result.ToString();
		}

		/// <summary>
		/// Verifies if any of the ad provider has an ad
		/// </summary>
		/// <returns><c>true</c>, if ad is ready, <c>false</c> otherwise.</returns>
		public bool IsAdReady(AdProvider.AdType type)
		{
			var pool = GetProvidersPool(type);
			if (pool != null)
			{
				int index;
				for (index = 0; index < pool.Count; index++)
				{
					if (pool [index].IsReady(type))
						break;
				}
				if (index < pool.Count)
				{
					currentProvider = pool [index];
					return true;
				}
			}
			return false;
		}

		#endregion
	}
}
