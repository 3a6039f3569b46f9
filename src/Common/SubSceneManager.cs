/*
 * Loads a sub-scene additively and reports how far the load is, from 0 to 1, in LoadProgress;
 * the callback gets the scene once it is loaded.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zalvevex.Common
{
	public static class SubSceneManager
	{
		private static AsyncOperation _operation;

		public static float LoadProgress
		{
			get
			{
				if (_operation == null || _operation.isDone)
					return 1f;

				// The engine reports up to 0.9 while loading; the rest is the activation.
				return Mathf.Clamp(_operation.progress / 0.9f, 0f, 0.99f);
			}
		}

		public static void LoadSubScene(string sceneName, Action<Scene> loaded)
		{
			_operation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
			_operation.completed += operation => loaded(SceneManager.GetSceneByName(sceneName));
		}
	}
}
