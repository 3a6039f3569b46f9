/*
 * ProgressionScreens: to be filled.
 */
using Zalvevex.Common.GUI;
using UnityEngine;

namespace Zalvevex.Scenes
{
	public static class ProgressionScreens
	{
		public static void Build(GameObject root, PanelManager panels)
		{
		}
	}
}
