// Stand-ins for UNET's NetworkIdentity, NetworkBehaviour and [Command]. The game runs as an in-process
// host (server and local client at once): every NetworkIdentity is the local player's and is on the
// server, so a [Command] method called by the client simply runs on the server side.
using System;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
    }

    [DisallowMultipleComponent]
    public sealed class NetworkIdentity : MonoBehaviour
    {
        public bool isLocalPlayer { get { return true; } }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        private NetworkIdentity Identity { get { return GetComponent<NetworkIdentity>(); } }

        public bool isLocalPlayer { get { return Identity != null && Identity.isLocalPlayer; } }
    }
}
