/*
 * The common scene: the services that the other scenes use, on one object that outlives scene
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Zalvevex.Common;

namespace Zalvevex.Scenes
{
	/// <summary>
	/// Everything the other scenes share is built on this one root object.
	/// </summary>
	public static class CommonScene
	{
		public static void Build()
		{
			var root = SceneBuilder.Root("Common");
			// DontDestroyOnLoad acts on this root object, so it and every component and child
			// added below stay when other scenes load.
			Object.DontDestroyOnLoad(root);
			root.AddComponent<EventSystem>();
			root.AddComponent<Timer>();
			root.AddComponent<PauseManager>();
			root.AddComponent<TimeManager>();
			root.AddComponent<ObjectPoolManager>();
			root.AddComponent<FirstRunManager>();
			// There are three Android entries, rising from one core at frequency 0 (LOW) through
			// four cores at 1500 (MED) to eight cores at 2000 (HIGH).
			root.AddComponent<QualityManager>().androidLevels = new List<QualityManager.Entry>
			{
				new QualityManager.Entry { cpuCount = 1, cpuFrequency = 0f, level = QualityManager.QualityLevel.LOW },
				new QualityManager.Entry { cpuCount = 4, cpuFrequency = 1500f, level = QualityManager.QualityLevel.MED },
				new QualityManager.Entry { cpuCount = 8, cpuFrequency = 2000f, level = QualityManager.QualityLevel.HIGH },
			};
			// Analytics sits on its own child, with the Unity provider on a child of that.
			var analytics = SceneBuilder.Child(root, "Analytics");
			analytics.AddComponent<AnalyticsManager>();
			SceneBuilder.Child(analytics, "UnityAnalytics").AddComponent<UnityAnalyticsProvider>();
			OnlineServices.Build(root);
			SceneBuilder.Child(root, "InAppManager").AddComponent<InAppManager>();

			// Activation comes last, after every component and child above is in place.
			SceneBuilder.Activate(root);
		}
	}
}
