/*
 * Relays string-key/float-value pairs between clients and the server using Unity's legacy
 * networking. A client calls SendClientToServer, which goes through a Command on the local
 * player's NetworkLink and is raised on the server as ServerRecievedFromClient. The server calls
 * SendServerToClient to broadcast a Message to all clients, and NetworkConnectionManager's client
 * event is forwarded to ClientRecievedFromServer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Zalvevex.Common 
{
    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkLink : NetworkBehaviour
    {
        /// <summary>
        /// Both events start as empty delegates, so Invoke works even with no subscribers.
        /// </summary>
        public static Action<string, float> ServerRecievedFromClient = delegate { };
        public static Action<string, float> ClientRecievedFromServer = delegate { };

        public static NetworkLink Instance = null;

        private static Dictionary<string, Action> _actions = new Dictionary<string, Action> { };

        public void Awake()
        {
            // Whichever instance ran Awake most recently becomes Instance.
            Instance = this;
            NetworkConnectionManager.ClientRecievedFromServer += OnClientRecievedFromServer;
        }

        public void OnDestroy()
        {
            NetworkConnectionManager.ClientRecievedFromServer -= OnClientRecievedFromServer;
        }

        public static void SendClientToServer(string key, float value)
        {
            if (Instance != null)
            {
                // Only the local player's object may issue the Command, so a call on any other
                // instance is dropped without logging.
                if (Instance.isLocalPlayer)
                    Instance.CmdInvokeAction(key, value);
            }
            else
            {
                Debug.LogError("NetworkLink: Not connected!");
            }
        }
        
        public static void SendServerToClient(string key, float value = 0)
        {
            NetworkServer.SendToAll(Message.CUSTOM_MESSAGE, new Message(key, value));
        }

        [Command]
        void CmdInvokeAction(string key, float value)
        {
            ServerRecievedFromClient.Invoke(key, value);
        }
        
        private void OnClientRecievedFromServer(string key, float value)
        {
            ClientRecievedFromServer.Invoke(key, value);
        }
    }
}
