/*
 * The scenes of the build, registered with the scene manager by name: the boot scene that the
 * player loads first, the common services and the sub-scenes that the boot loads.
 */
using UnityEngine.SceneManagement;

namespace Zalvevex.Scenes
{
	public static class SceneList
	{
		public const string Boot = "Boot";
		public const string Common = "CommonScene";
		public static readonly string[] SubScenes = { "World", "Gameplay", "UI" };

		public static void Register()
		{
			SceneManager.Register(Boot, BootScene.Build);
			SceneManager.Register(Common, CommonScene.Build);
			SceneManager.Register(SubScenes[0], WorldScene.Build);
			SceneManager.Register(SubScenes[1], GameplayScene.Build);
			SceneManager.Register(SubScenes[2], UIScene.Build);
		}
	}
}
