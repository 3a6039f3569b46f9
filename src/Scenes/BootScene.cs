/*
 * The boot scene: the BootStrapper on a canvas, with the black screen that it fades and the
 * loading progress bar on it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.GUI;

namespace Zalvevex.Scenes
{
	public static class BootScene
	{
		public static void Build()
		{
			var root = SceneBuilder.Root("BootStrapper");
			root.AddComponent<Canvas>();
			SceneBuilder.Set(root.AddComponent<BootStrapper>(), "_scenesToLoad", SceneList.SubScenes);

			var blackScreen = SceneBuilder.Child(root, "BlackScreen");
			blackScreen.AddComponent<CanvasGroup>();
			blackScreen.AddComponent<Image>().color = Color.black;

			var bar = SceneBuilder.Child(blackScreen, "LoadingProgressBar");
			var fill = bar.AddComponent<Image>();
			fill.type = Image.Type.Filled;
			fill.fillAmount = 0f;
			SceneBuilder.Set(bar.AddComponent<LoadingProgressBar>(), "_ease", Ease.OutQuad);

			SceneBuilder.Activate(root);
		}
	}
}
