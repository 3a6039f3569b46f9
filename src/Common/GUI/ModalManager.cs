/*
 * Creates modal windows from the "UI/ModalWindow" prefab, over the panels of the current
 * PanelManager, and keeps them in the order they were pushed, so that a window knows whether
 * another one is stacked over it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalvevex.Common.GUI
{
	public static class ModalManager
	{
		public const string PrefabPath = "UI/ModalWindow";

		private static readonly List<ModalWindow> _windows = new List<ModalWindow>();

		public static ModalWindow PushWindow()
		{
			// Windows destroyed with their scene leave only dead entries behind.
			_windows.RemoveAll(w => w == null);

			var prefab = Resources.Load<GameObject>(PrefabPath);
			var window = Object.Instantiate(prefab, PanelManager.Current.transformCached).GetComponent<ModalWindow>();
			_windows.Add(window);
			return window;
		}

		public static bool IsTop(ModalWindow window)
		{
			_windows.RemoveAll(w => w == null);
			return _windows.Count > 0 && _windows[_windows.Count - 1] == window;
		}

		public static void Remove(ModalWindow window)
		{
			_windows.Remove(window);
		}
	}
}
