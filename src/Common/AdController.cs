/*
 * Runs ad display as a singleton. Loading a configuration pushes per-country parameters into every
 * child AdProvider and stores the active placements: first from the bundled JSON, then from a
 * remote download once the country code is known. Showing always goes through the one Appodeal
 * child found in Initialize. The lazily built Providers map serves the console commands registered
 * in Start. ShowInterstitial brackets each attempt with the static Appeared and Disappeared
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using Opencoding.CommandHandlerSystem;
using Stores;
using UnityEngine;
using Zalvevex.Common.AdConfig;

namespace Zalvevex.Common
{
	/// <summary>
	///   Provide the common interface for the ad management
	/// </summary>
	public class AdController : Manager<AdController>
	{
		public delegate void RewardedVideoCallback(bool isSuccess);

		public static BetterEvent AdvertisementAppeared = new BetterEvent(10);
		public static BetterEvent AdvertisementDisappeared = new BetterEvent(10);
		public static BetterEvent AdvertisementClosed = new BetterEvent(10);

		public string configUrl = "http://adconfig.example/kickerinho-ad-config-2-0";
		public float rewardedVideoTimeout = 40f;
		public int providersPoolSize = 3;
		public int cachingInterstitialTimeout = 90;
		public int cachingRewardedTimeout = 90;
		public bool isAdEnabled = true;
		public float wordFromSponsorsTimeout = 1.5f;
		private AppodealProvider _appodealProvider;
		public Scheduler cachingScheduler;
		public string defaultJsonConfiguration;

		protected List<string> _activePlacements;

		private Dictionary<string, AdProvider> _providers;

		private RewardedVideoCallback _rewardedVideoCallback;
		private Coroutine _rewardedVideoTimeoutCoroutine;
		private bool _areProvidersInitialized;
		private bool _isSchedulerRunning;

		/// <summary>
		/// Null until Initialize has run, and also when no AppodealProvider child exists, in which
		/// case Show throws.
		/// </summary>
		public AdProvider CurrentProvider => _appodealProvider;

		/// <summary>
		/// Built once, on first access, from the AdProvider components on this object and its
		/// children. Providers with a null providerId are left out, a repeated id makes Add throw,
		/// and providers added after the first access are never picked up.
		/// </summary>
		protected Dictionary<string, AdProvider> Providers
		{
			get
			{
				if (_providers == null)
				{
					_providers = new Dictionary<string, AdProvider>();

					foreach (AdProvider provider in GetComponentsInChildren<AdProvider>())
					{
						if (provider.providerId != null)
						{
							_providers.Add(provider.providerId, provider);
						}
					}
				}

				return _providers;
			}
		}

		protected override void Initialize()
		{
			base.Initialize();
			_appodealProvider = GetComponentInChildren<AppodealProvider>();
		}

		/// <summary>
		/// Each load replaces the placement list wholesale, so the remote config overrides the
		/// default one rather than merging with it. It uses whatever country code Geolocation holds
		/// at call time.
		/// </summary>
		private void LoadConfiguration(AdConfigurationLoader adConfiguration)
		{
			adConfiguration.UpdateProvidersParameters(Providers.Values, Geolocation.Instance.CountryCode);

			_activePlacements = adConfiguration.GetActivePlacement();

			if (!_isSchedulerRunning)
			{
				_isSchedulerRunning = true;
			}
		}

		/// <summary>
		/// The default JSON is applied synchronously first, so providers and placements have values
		/// before any download. The remote config is fetched only after Geolocation reports a
		/// country code and is applied only on success, so the defaults stay after a failure or
		/// without a Geolocation instance.
		/// </summary>
		protected void UploadConfiguration()
		{
			LoadConfiguration(new AdConfigurationLoader(defaultJsonConfiguration));

			Geolocation geolocation = Geolocation.Instance;

			if (geolocation != null)
			{
				geolocation.WaitAndGetCountryCode(delegate(string countryCode)
				{
					AdConfigurationLoader adConfiguration = new AdConfigurationLoader();

					StartCoroutine(adConfiguration.DownloadConfigurationCoroutine(configUrl, countryCode, delegate(bool ok)
					{
						if (ok)
						{
							LoadConfiguration(adConfiguration);
						}
					}));
				});
			}
		}

		void Start()
		{
			// Registers the static CommandHandler methods below with the console; they all reach
			// the controller through Instance.
			CommandHandlers.RegisterCommandHandlers(typeof(AdController));
		}

		#region Debugging commands

		[CommandHandler]
		public static void AdInit(string providerId)
		{
			// A null or empty id initializes every provider; an id not in Providers makes the
			// dictionary indexer throw KeyNotFoundException.
			if (!string.IsNullOrEmpty(providerId))
			{
				Instance.Providers[providerId].Initialize();
			}
			else
			{
				foreach (AdProvider provider in Instance.Providers.Values)
				{
					provider.Initialize();
				}
			}
		}

		[CommandHandler]
		public static void AdShow()
		{
			Instance.ShowInterstitial(null, true);
		}

		[CommandHandler]
		public static void AdShowFrom(string providerId)
		{
			Instance.Providers[providerId].ProvideInterstitial();
		}

		[CommandHandler]
		public static void AdShowSkipable()
		{
			Instance.ShowVideo(AdProvider.AdType.VideoSkipable, (bool result) => { }, true);
		}

		[CommandHandler]
		public static void AdShowNonSkipable()
		{
			Instance.ShowVideo(AdProvider.AdType.VideoNonSkipable, (bool result) => { }, true);
		}

		[CommandHandler]
		public static void AdShowRewardedFrom(string providerId)
		{
			Instance.Providers[providerId].ProvideSkipable();
		}


		[CommandHandler]
		public static void AdGetProviders()
		{
			foreach (AdProvider provider in Instance.Providers.Values)
			{
				AdProviderParameters interstitial = provider.GetParameters(AdProvider.AdType.Interstitial);
				AdProviderParameters rewarded = provider.GetParameters(AdProvider.AdType.VideoNonSkipable);
				Debug.Log(string.Format("Provider: {0} interstitial enabled {1} bucket {2}, rewarded enabled {3} bucket {4}", provider.providerId,
					interstitial.enabled, interstitial.bucket, rewarded.enabled, rewarded.bucket));
			}
		}

		[CommandHandler]
		public static void AdGetStatus()
		{
			StringBuilder sb = new StringBuilder();
			foreach (AdProvider provider in Instance.Providers.Values)
			{
				// An exception from one provider's IsReady is swallowed so the loop moves on to
				// the remaining providers.
				try
				{
					sb.AppendLine(string.Format("Provider: {0} interstitial status: {1}", provider.providerId,
						(provider.IsReady(AdProvider.AdType.Interstitial)) ? "ready" : "not ready"));
					sb.AppendLine(string.Format("Provider: {0} rewarded status: {1}", provider.providerId,
						(provider.IsReady(AdProvider.AdType.VideoSkipable)) ? "ready" : "not ready"));
				}
				catch (Exception)
				{
				}
			}
			Debug.Log(sb.ToString().TrimEnd());
		}

		[CommandHandler]
		public static void AdGetActivePlacements()
		{
			List<string> activePlacements = Instance._activePlacements;
			Debug.Log("Active placements: " + (activePlacements == null ? "all (no configuration loaded)" : string.Join(", ", activePlacements)));
		}

		#endregion

		#region Public methods

		public bool IsAdEnabled
		{
			get { return isAdEnabled; }
		}

		public bool IsPlacementEnabled(string placement)
		{
			// A missing placement list (no config loaded yet) or a null placement counts as
			// enabled. For example, with the list ["menu"], "menu" gives true and "shop" gives
			// false.
			return _activePlacements == null || placement == null || (_activePlacements.Contains(placement));
		}

		public AdProvider Show(AdProvider.AdType type, string placement = null, bool force = false)
		{
			// A disabled placement, or without force an unready ad, yields null and nothing is shown.
			// With force the ad is requested regardless of readiness, and cacheNext is passed as false.
			if (!IsPlacementEnabled(placement) || (!force && !_appodealProvider.IsReady(type)))
			{
				return null;
			}
			else
			{
				_appodealProvider.Provide(type, false);
				return _appodealProvider;
			}
		}

		public bool ShowInterstitial(string placement = null, bool force = false)
		{
			// Appeared is raised before the attempt, so every path must raise Disappeared:
			// immediately on failure, otherwise through the delayed DisappearAdvertisement call.
			AdvertisementAppeared.Invoke();

			bool success = Show(AdProvider.AdType.Interstitial, placement, force) != null;

			if (!success)
			{
				AdvertisementDisappeared.Invoke();
				return success;
			}

			// Invoke finds the method by name, so renaming DisappearAdvertisement silently stops
			// this call.
			Invoke("DisappearAdvertisement", wordFromSponsorsTimeout);

			return success;
		}

		// For some providers the focus is not changed, they add their own control
		// after the interstitial is closed, calling OnApplicationPause. Due to this,
		// it's better to check whether we are leaving focus, to know when the ad
		// has been closed or not, instead of whether we gained it or not. This promotes
		// a more generic approach.

		void OnApplicationFocus(bool focus)
		{
			// Raised on every regain of focus, so listeners may get Disappeared more than once for
			// a single ad.
			if (focus)
			{
				AdvertisementDisappeared.Invoke();
			}
		}

		/// <summary>
		/// The callback runs once, from NotifyRewardedVideoDone: false at once when no video can be
		/// shown, else with the provider's answer, or false when the timeout runs out first.
		/// </summary>
		public void ShowVideo(AdProvider.AdType type, RewardedVideoCallback callback = null, bool timeout = true, string placement = null, bool force = false)
		{
			_rewardedVideoCallback = callback;

			// The countdown starts before the request, as a provider may report the end at once.
			if (timeout)
			{
				AbortTimeoutCoroutine();
				_rewardedVideoTimeoutCoroutine = StartCoroutine(RewardedVideoTimeoutCountdown(_appodealProvider.providerId));
			}

			if (!IsPlacementEnabled(placement) || Show(type, placement, force) == null)
			{
				NotifyRewardedVideoDone(_appodealProvider, false);
			}
		}

		public void AbortTimeoutCoroutine()
		{
			if (_rewardedVideoTimeoutCoroutine != null)
			{
				StopCoroutine(_rewardedVideoTimeoutCoroutine);
				_rewardedVideoTimeoutCoroutine = null;
			}
		}

		public void CacheInterstitial()
		{
			_appodealProvider.CacheAds(AdProvider.AdType.Interstitial);
		}

		#endregion

		private void DisappearAdvertisement()
		{
			AdvertisementDisappeared.Invoke();
		}

		private IEnumerator RewardedVideoTimeoutCountdown(string providerId)
		{
			// Real time, so a pause during the video does not stretch the timeout.
			yield return new WaitForSecondsRealtime(rewardedVideoTimeout);

			_rewardedVideoTimeoutCoroutine = null;
			Manager<AnalyticsManager>.Instance.LogEvent(CommonEvents.REWARDED_VIDEOS_TIMEOUT, "provider", providerId);
			NotifyRewardedVideoDone(Providers.ContainsKey(providerId) ? Providers[providerId] : _appodealProvider, false);
		}

		/// <summary>
		/// Ends the video shown by ShowVideo: the timeout stops and the callback gets the result,
		/// once; a second notice for the same video finds no callback.
		/// </summary>
		public void NotifyRewardedVideoDone(AdProvider provider, bool succeded = true)
		{
			AbortTimeoutCoroutine();

			if (succeded)
			{
				Manager<AnalyticsManager>.Instance.LogEvent(CommonEvents.REWARDED_VIDEOS_COMPLETED, "provider", provider.ToString());
			}

			RewardedVideoCallback callback = _rewardedVideoCallback;
			_rewardedVideoCallback = null;

			if (callback != null)
			{
				callback(succeded);
			}
		}

		public bool IsAdReady(AdProvider.AdType type, string placement)
		{
			return IsAdEnabled && IsPlacementEnabled(placement) && _appodealProvider.IsReady(type);
		}
	}
}
