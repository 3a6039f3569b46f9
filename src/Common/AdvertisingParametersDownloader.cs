using UnityEngine;

namespace Zalvevex.Common
{
	/// <summary>
	/// Downloads AdvertisingParameters through the RemoteSettings GameObject and applies them to the AdvertisingFlowController. Not enabled by default.
	/// </summary>
	public class AdvertisingParametersDownloader : Manager<AdvertisingParametersDownloader> {

		#region Public

		/// <summary>
		/// An event is triggered when the configuration is updated
		/// </summary>
		public static BetterEvent Updated = new BetterEvent(10);

		#endregion

		#region GUM Methods

		/// <summary>
		/// Performs initialization logic
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			//doesn't respond to RemoteSettings super fast: register to updates
			RemoteSettings.Updated += HandleRemoteSettingsUpdated;
			//perform an initial transport
			TransportValues();
		}

		#endregion

		#region Event Handlers

		private void HandleRemoteSettingsUpdated()
		{
			TransportValues();
		}

		#endregion

		#region Logic

		private void TransportValues()
		{
			//set up a new params pbject
			AdvertisingFlowController.Instance.ConfigParams = gameObject.AddComponent<AdvertisingParameters>();
			//fill the object out
			SetFloat(ref AdvertisingFlowController.Instance.ConfigParams.FirstRunBlockTimeSec, "FirstRunBlockTimeSec");
			SetInt(ref AdvertisingFlowController.Instance.ConfigParams.ForNonSkipable, "ForNonSkipable");
			SetInt(ref AdvertisingFlowController.Instance.ConfigParams.ForSkipable, "ForSkipable");
			SetInt(ref AdvertisingFlowController.Instance.ConfigParams.MinGameProgress, "MinGameProgress");
			SetInt(ref AdvertisingFlowController.Instance.ConfigParams.NonIncentivizedAdIntervalGames, "NonIncentivizedAdIntervalGames");
			SetFloat(ref AdvertisingFlowController.Instance.ConfigParams.NonIncentivizedAdIntervalSec, "NonIncentivizedAdIntervalSec");
			//notify
			Updated.Invoke();
		}

		/// <summary>
		/// Set an int on `valu` as long as it exists on settings.
		/// </summary>
		/// <param name="value">The value to set</param>
		/// <param name="key">The setting to verify</param>
		private void SetInt(ref int value, string key)
		{
			value = RemoteSettings.GetInt(key, value);
		}

		/// <summary>
		/// Set an float on `valu` as long as it exists on settings.
		/// </summary>
		/// <param name="value">The value to set</param>
		/// <param name="key">The setting to verify</param>
		private void SetFloat(ref float value, string key)
		{
			value = RemoteSettings.GetFloat(key, value);
		}

		#endregion
	}
}
