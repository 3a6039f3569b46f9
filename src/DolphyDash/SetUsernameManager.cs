/*
 * Asks a logged-in player who has no name on the game server yet to choose one: ShowIfNeeded
 * pushes the set-username panel (in its non-settings flow) over the current panels, at most once
 * per run. The panel itself closes again when the network or the server is down.
 */
using Zalvevex.Common;
using Zalvevex.Common.GUI;

namespace Zalvevex.DolphyDash
{
	public static class SetUsernameManager
	{
		private static bool _shown;

		public static void ShowIfNeeded()
		{
			UserManager users = UserManager.Instance;
			if (_shown || users == null || !users.IsLoggedIn || !string.IsNullOrEmpty(users.Username) || PanelManager.Current == null)
				return;

			SetUsernamePanel panel = PanelManager.Current.GetComponentInChildren<SetUsernamePanel>(true);
			if (panel == null)
				return;

			_shown = true;
			panel.OpenedFromSettings = false;
			panel.Push();
		}
	}
}
