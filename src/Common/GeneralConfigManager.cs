using System.Linq;
using Zalvevex.Common.HttpClient;
using UnityEngine;

namespace Zalvevex.Common
{
	/// <summary>
	/// Singleton class which used to stores general config files.
	/// </summary>
	[System.Serializable]
	public class GeneralConfig : ScriptableObject
	{
		[SerializeField] protected string _appName;

		public string AppName{
			get { return _appName; }
		}
	}

	/// <summary>
	/// This manager stores all different RemoteConfigs to have only one source of parameters
	/// </summary>
	public class GeneralConfigManager : Manager<GeneralConfigManager>
	{	
		[SerializeField] protected GeneralConfig _config;
		[SerializeField] protected EndpointsConfig _prodEndpointsConfig;
		[SerializeField] protected EndpointsConfig _devEndpointsConfig;
		[SerializeField] protected RemoteGameConfig _gameSpecificConfig;

		public EndpointsConfig ServerEndpoints {
			get {
                return Manager<GeneralConfigManager>.Instance._prodEndpointsConfig;
			}
		}

		public string AppName {
			get { return _config.AppName; }
		}

		public int AppVersion {
			get { return GetAppVersion (); }
		}

		public RemoteGameConfig GameSpecificConfig
		{
			get
			{
				return _gameSpecificConfig.GetInstanceToSerialize();
			}
		}

		private int GetAppVersion ()
		{
			// We assume the app version is stored as 'X.XX' or 'X.X' or 'X'
			var versionParts = UnityEngine.Application.version.Split ('.');
			var parsedVersionParts = versionParts.Select (int.Parse).ToArray();
			if (parsedVersionParts.Length == 1) {
				// A single number => all other numbers are zero
				return parsedVersionParts[0] * 10000;
			} else if (parsedVersionParts.Length == 2) {
				// If only 2 - we know only the first 2 digits
				return parsedVersionParts[0] * 10000 + parsedVersionParts[1] * 100;
			} else 
			{
				// We take into account the whole version
				return parsedVersionParts[0] * 10000 + parsedVersionParts[1] * 100 + parsedVersionParts[2];
			}
		}
	}
}
