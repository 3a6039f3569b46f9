/*
 * Reads an ad configuration (JSON) and applies it. The configuration lists the active placements
 * and, per provider and country, the parameters of interstitials and of rewarded videos; an entry
 * with an empty country is the provider's default. It comes from a string, or is downloaded with
 * the country code as the "country" query parameter. No placement list means every placement is
 * active.
 *
 *   { "placements": ["RewardedAward"],
 *     "providers": [ { "providerId": "appodeal", "country": "",
 *                      "interstitial": { "enabled": true, "bucket": 0 },
 *                      "rewarded": { "enabled": true, "bucket": 0 } } ] }
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalvevex.Common.AdConfig
{
	public class AdConfigurationLoader
	{
		[Serializable]
		private class ProviderEntry
		{
			public string providerId;
			public string country;
			public AdProviderParameters interstitial;
			public AdProviderParameters rewarded;
		}

		[Serializable]
		private class Configuration
		{
			public List<string> placements;
			public List<ProviderEntry> providers = new List<ProviderEntry>();
		}

		private Configuration _configuration = new Configuration();

		public AdConfigurationLoader()
		{
		}

		public AdConfigurationLoader(string json)
		{
			Parse(json);
		}

		private bool Parse(string json)
		{
			try
			{
				Configuration configuration = JsonUtility.FromJson<Configuration>(json);
				if (configuration == null)
					return false;
				_configuration = configuration;
				return true;
			}
			catch (Exception e)
			{
				Debug.Log("[AdConfig] unreadable configuration: " + e.Message);
				return false;
			}
		}

		public IEnumerator DownloadConfigurationCoroutine(string url, string countryCode, Action<bool> callback)
		{
			WWW www = new WWW(url + "?country=" + Uri.EscapeDataString(countryCode ?? ""));
			yield return www;

			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.Log("[AdConfig] download failed: " + www.error);
				callback(false);
				yield break;
			}

			callback(Parse(www.text));
		}

		public List<string> GetActivePlacement()
		{
			return _configuration.placements;
		}

		public void UpdateProvidersParameters(IEnumerable<AdProvider> providers, string countryCode)
		{
			foreach (AdProvider provider in providers)
			{
				ProviderEntry entry = FindEntry(provider.providerId, countryCode) ?? FindEntry(provider.providerId, "");
				if (entry == null)
					continue;
				if (entry.interstitial != null)
					provider.SetParameters(AdProvider.AdType.Interstitial, entry.interstitial);
				if (entry.rewarded != null)
					provider.SetParameters(AdProvider.AdType.VideoSkipable, entry.rewarded);
			}
		}

		private ProviderEntry FindEntry(string providerId, string countryCode)
		{
			if (_configuration.providers == null)
				return null;
			foreach (ProviderEntry entry in _configuration.providers)
			{
				if (entry.providerId == providerId && (entry.country ?? "") == (countryCode ?? ""))
					return entry;
			}
			return null;
		}
	}
}
