/*
 * The client end of the game's UNET link: while it exists it keeps a network client that receives
 * the server's custom messages and raises ClientRecievedFromServer with each one's key and value.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Zalvevex.Common
{
	public class NetworkConnectionManager : MonoBehaviour
	{
		public static event Action<string, float> ClientRecievedFromServer = delegate { };

		private NetworkClient _client;

		void Awake()
		{
			_client = new NetworkClient();
			_client.RegisterHandler(Message.CUSTOM_MESSAGE, OnCustomMessage);
		}

		void OnDestroy()
		{
			_client.Shutdown();
		}

		private static void OnCustomMessage(NetworkMessage netMsg)
		{
			Message message = netMsg.ReadMessage<Message>();
			ClientRecievedFromServer(message.key, message.value);
		}
	}
}
