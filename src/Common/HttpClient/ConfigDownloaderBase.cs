/*
 * Downloads the remote config (JSON) from the endpoints' config-download address and fills the
 * config object it was given (e.g. CrossPromoConfig) with it. The last download is kept in storage
 * and applied first, so the config has values before and without a download. When the loading is
 * over, ConfigLoadingDone is set and ConfigLoaded fires with NewConfigDownloaded: true when a
 * download brought a config that differs from the kept one.
 */
using System.Collections;
using UnityEngine;

namespace Zalvevex.Common.HttpClient
{
	public class ConfigDownloaderBase : MonoBehaviour
	{
		private const string CACHE_KEY = "tbs.remoteConfig";

		public static BetterEvent<bool> ConfigLoaded = new BetterEvent<bool>(10);

		public static bool ConfigLoadingDone { get; private set; }

		public static bool NewConfigDownloaded { get; private set; }

		[SerializeField]
		protected ScriptableObject _config;

		protected virtual void Start()
		{
			StartCoroutine(Download());
		}

		private IEnumerator Download()
		{
			string cached = PersistentStorage.GetString(CACHE_KEY);
			if (!string.IsNullOrEmpty(cached))
				JsonUtility.FromJsonOverwrite(cached, _config);

			bool isNew = false;
			string url = Manager<RequestRunner>.Instance.Endpoints.AbServerDownloadConfigEndpoint;
			if (!string.IsNullOrEmpty(url))
			{
				WWW www = new WWW(url);
				yield return www;

				if (string.IsNullOrEmpty(www.error) && www.text != cached)
				{
					JsonUtility.FromJsonOverwrite(www.text, _config);
					PersistentStorage.SetString(CACHE_KEY, www.text);
					PersistentStorage.Save();
					isNew = true;
				}
			}

			NewConfigDownloaded = isNew;
			ConfigLoadingDone = true;
			ConfigLoaded.Invoke(isNew);
		}
	}
}
