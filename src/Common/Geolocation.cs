using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalvevex.Common
{
	/// <summary>
	/// Singlton for obtaining user location
	/// </summary>
	class Geolocation : Manager<Geolocation>
	{
		protected const string GEOPLUGIN_URL = "http://www.geoplugin.net/json.gp";
		protected const string GEOPLUGIN_COUNTRY = "geoplugin_countryCode";
		protected const string COUNTRY_CODE_KEY = "tbs.countryCode";

		/// <summary>
		/// Gets Raised when country code has loaded, private
		/// </summary>
		private event Action<string> _whenReady;
		private string _countryCode;
		private bool _isReady = false;

		/// <summary>
		/// Is this singlton ready
		/// </summary>
		public bool IsReady
		{
			get { return _isReady; }
		}

		/// <summary>
		/// Code of the country 
		/// </summary>
		public string CountryCode
		{
			get {return _countryCode;}
		}

		#region GUM Callbacks

		/// <summary>
		/// Initializes the managet
		/// </summary>
		protected override void Initialize ()
		{
			base.Initialize ();

			_countryCode = PersistentStorage.GetString(COUNTRY_CODE_KEY, null);

			StartCoroutine (GetData ());
		}

		#endregion

		#region Private library stuff

		/// <summary>
		/// Loads data from the provider
		/// </summary>
		/// <returns>The data.</returns>
		private IEnumerator GetData()
		{
			WWW www = new WWW(GEOPLUGIN_URL);

			yield return www;


			if(www.error != null && www.error != string.Empty)
			{
				Debug.Log("[GeoLocalization] WWW error: " + www.error);
			}
			else
			{
				var json = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;


				if(json != null && json.ContainsKey(GEOPLUGIN_COUNTRY))
				{
					var countryCode  = (string)json[GEOPLUGIN_COUNTRY];
					_countryCode = countryCode;

					PersistentStorage.SetString(COUNTRY_CODE_KEY, countryCode);
				}
				else
				{
					Debug.Log("[GeoLocalization] WWW error: city request is null");
				}
			}

			_isReady = true;

			//If are some witind for information, invoke
			if(_whenReady != null)
				_whenReady(_countryCode);
		}

		#endregion

		#region API

		/// <summary>
		/// Wait and getting country code
		/// </summary>
		/// <param name="callback">Gets called, when country was loaded. Code of the country gives like parameters</param>
		public void WaitAndGetCountryCode(Action<string> callback, float timeout = 0f)
		{
			if(callback != null)
			{
				if(IsReady)
				{
					//If data is already wtite, return it immediatly
					callback(_countryCode);
				}
				else
				{
					if(timeout > 0)
					{
						bool answered = false;
						var coroutine = StartCoroutine(TimeoutCoroutine(countryCode => { answered = true; callback(countryCode); }, timeout));
						_whenReady += (string countryCode) =>
						{
							//Here you can add zalvevex statistic collectoin
							StopCoroutine(coroutine);

							//Invoke callback, unless the timeout has already answered
							if (!answered)
								callback(countryCode);
						};
					}
					else
					{
						_whenReady += callback;
					}

				}

			}
		}

		private IEnumerator TimeoutCoroutine(Action<string> callback, float timeout)
		{
			if(callback != null && timeout > 0.0f)
			{
				yield return new WaitForSeconds(timeout);

				callback(null);
			}
		}

		#endregion
	}
}
