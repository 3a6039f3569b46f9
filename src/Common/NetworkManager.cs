/*
 * Tells whether the device has a network connection. It reads the platform's reachability once a
 * frame and raises OnConnectionStatusChanged with the new state whenever it changes.
 */
using UnityEngine;

namespace Zalvevex.Common
{
	public class NetworkManager : Manager<NetworkManager>
	{
		public static BetterEvent<bool> OnConnectionStatusChanged = new BetterEvent<bool>(10);

		public bool HasNetworkConnection { get; private set; }

		protected override void Initialize()
		{
			base.Initialize();
			HasNetworkConnection = IsReachable();
		}

		void Update()
		{
			bool reachable = IsReachable();
			if (reachable != HasNetworkConnection)
			{
				HasNetworkConnection = reachable;
				OnConnectionStatusChanged.Invoke(reachable);
			}
		}

		private static bool IsReachable()
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}
}
