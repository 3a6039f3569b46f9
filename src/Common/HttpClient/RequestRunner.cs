/*
 * Runs the game's HTTP requests to its own server. Each request is a GET of a path under the
 * server address; the JSON reply is read into the caller's result type and handed back with an
 * error text (null on success). ServerRunning tells whether the last request reached the server.
 * The address is the endpoints config's game-server address (GeneralConfigManager's, else the one
 * in Resources/Config/Endpoints).
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;

namespace Zalvevex.Common.HttpClient
{
	public class RequestRunner : Manager<RequestRunner>
	{
		private const string ENDPOINTS_PATH = "Config/Endpoints";

		private EndpointsConfig _endpoints;

		public bool ServerRunning { get; private set; }

		public EndpointsConfig Endpoints
		{
			get
			{
				if (_endpoints == null)
				{
					if (GeneralConfigManager.Instance != null && GeneralConfigManager.Instance.ServerEndpoints != null)
					{
						_endpoints = GeneralConfigManager.Instance.ServerEndpoints;
					}
					else
					{
						_endpoints = ScriptableObject.CreateInstance<EndpointsConfig>();
						JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>(ENDPOINTS_PATH).text, _endpoints);
					}
				}
				return _endpoints;
			}
		}

		public string ServerAddress
		{
			get
			{
				string address = Endpoints.GameServerAddress;
				return address.EndsWith("/") ? address : address + "/";
			}
		}

		/// <summary>
		/// Sends "path?query" to the game server and calls back with (error, reply).
		/// </summary>
		public void Send<T>(string request, Action<string, T> callback) where T : class
		{
			StartCoroutine(SendRoutine(request, callback));
		}

		private IEnumerator SendRoutine<T>(string request, Action<string, T> callback) where T : class
		{
			WWW www = new WWW(ServerAddress + request);
			yield return www;

			if (!string.IsNullOrEmpty(www.error))
			{
				ServerRunning = false;
				Debug.Log("[RequestRunner] " + request + ": " + www.error);
				callback(www.error, null);
				yield break;
			}

			ServerRunning = true;
			callback(null, JsonConvert.DeserializeObject<T>(www.text));
		}
	}
}
