/*
 * The common scene: the services that the other scenes use, on one object that outlives scene
 * changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zalvevex.Common;

namespace Zalvevex.Scenes
{
	public static class CommonScene
	{
		public static void Build()
		{
			var root = SceneBuilder.Root("Common");
			Object.DontDestroyOnLoad(root);
			root.AddComponent<EventSystem>();
			root.AddComponent<Timer>();
			root.AddComponent<PauseManager>();
			root.AddComponent<TimeManager>();
			root.AddComponent<ObjectPoolManager>();
			root.AddComponent<FirstRunManager>();
			SceneBuilder.Child(root, "Analytics").AddComponent<AnalyticsManager>();

			SceneBuilder.Activate(root);
		}
	}
}
