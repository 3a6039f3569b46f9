// Stands for the remote display's server program (the game's server end on the other device of a UNET link):
// each line a client sends it is logged, and the console command RemoteSend key value sends a message (UNET
// message 1000 with a key and a value, the game's NetworkLink.SendServerToClient) to every client. The player
// starts it and hands it what the link's clients send to the server.
using Opencoding.CommandHandlerSystem;
using UnityEngine;
using UnityEngine.Networking;

namespace RemoteDisplay
{
    public static class Server
    {
        private class Message : MessageBase
        {
            public string key;
            public float value;
        }

        public static void Start()
        {
            CommandHandlers.RegisterCommandHandlers(typeof(Server));
        }

        public static void Received(string key, float value)
        {
            Debug.Log("[Remote server] received " + key + " " + value);
        }

        [CommandHandler]
        public static void RemoteSend(string key, float value = 0f)
        {
            NetworkServer.SendToAll(1000, new Message { key = key, value = value });
        }
    }
}
