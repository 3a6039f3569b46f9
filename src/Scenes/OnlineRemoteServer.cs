/*
 * The server end of the remote display's link, for typed play on this machine: each line a client
 * sends (NetworkLink's command) is logged, and the console command RemoteSend key value sends a
 * message to every client, as the game's server side does with NetworkLink.SendServerToClient.
 */
using Opencoding.CommandHandlerSystem;
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.Scenes
{
	public class OnlineRemoteServer : MonoBehaviour
	{
		private void Awake()
		{
			NetworkLink.ServerRecievedFromClient += Received;
			CommandHandlers.RegisterCommandHandlers(typeof(OnlineRemoteServer));
		}

		private void OnDestroy()
		{
			NetworkLink.ServerRecievedFromClient -= Received;
		}

		private static void Received(string key, float value)
		{
			Debug.Log("[Remote server] received " + key + " " + value);
		}

		[CommandHandler]
		public static void RemoteSend(string key, float value = 0f)
		{
			NetworkLink.SendServerToClient(key, value);
		}
	}
}
