/*
 * MenuScreens: to be filled.
 */
using Zalvevex.Common.GUI;
using UnityEngine;

namespace Zalvevex.Scenes
{
	public static class MenuScreens
	{
		public static void Build(GameObject root, PanelManager panels)
		{
		}
	}
}
