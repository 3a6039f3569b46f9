/*
 * The UI sub-scene: the canvas under UIManager with the PanelManager and its screens. The screens
 * are built by area: the menus and the run's screens, the progression screens and the online ones.
 */
using UnityEngine;
using Zalvevex.Common.GUI;
using Zalvevex.DolphyDash;

namespace Zalvevex.Scenes
{
	public static class UIScene
	{
		public static void Build()
		{
			var root = SceneBuilder.Root("UI");
			root.AddComponent<RectTransform>();
			root.AddComponent<Canvas>();
			root.AddComponent<UIManager>();
			var panels = SceneBuilder.UI(root, "Panels").AddComponent<PanelManager>();

			MenuScreens.Build(root, panels);
			ProgressionScreens.Build(root, panels);
			OnlineScreens.Build(root, panels);

			SceneBuilder.Activate(root);
		}
	}
}
