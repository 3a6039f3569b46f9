// Stand-in for UnityEngine.SceneManagement: scenes are registered by name with a build action (the game's scene
// code, contract extra SceneManager.Register); LoadScene/LoadSceneAsync run it, objects made while it builds
// belong to that scene, and a Single load first destroys every object not marked DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        private readonly int m_Handle;

        internal Scene(int handle) { m_Handle = handle; }

        public bool isLoaded { get { return SceneManager.IsLoaded(m_Handle); } }

        public override bool Equals(object other) { return other is Scene s && s.m_Handle == m_Handle; }

        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        internal const int DontDestroyOnLoadHandle = -1;

        private sealed class PendingLoad
        {
            public string Name;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
        }

        private static readonly Dictionary<string, Action> s_Builds = new Dictionary<string, Action>();
        private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
        private static readonly List<int> s_Loaded = new List<int>();
        private static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
        private static int s_NextHandle = 1;
        private static int s_Active;
        private static int s_Building;

        // Contract extra: build creates the scene's objects.
        public static void Register(string name, Action build)
        {
            s_Builds[name] = build;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (int handle in s_Loaded)
                if (s_Names[handle] == name)
                    return new Scene(handle);
            return new Scene(0);
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        /// <summary>
        /// The scene is built immediately, before this call returns, whereas Unity's LoadScene
        /// completes the load in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Load(sceneName, mode); }

        // The operation's progress rises over three frames; then the scene is built and it is done.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!s_Builds.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return null;
            }
            var op = new AsyncOperation();
            s_Pending.Add(new PendingLoad { Name = sceneName, Mode = mode, Operation = op });
            return op;
        }

        internal static void TickOperations()
        {
            foreach (PendingLoad load in s_Pending.ToArray())
            {
                load.Operation.m_Progress = Mathf.Min(0.9f, load.Operation.m_Progress + 0.3f);
                if (load.Operation.m_Progress < 0.9f)
                    continue;
                s_Pending.Remove(load);
                Load(load.Name, load.Mode);
                load.Operation.Complete();
            }
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            if (!s_Builds.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Engine.GameObjects.ToArray())
                    if (!go.m_Destroyed && !go.IsAsset && go.transform.parent == null && go.m_SceneHandle != DontDestroyOnLoadHandle)
                        Engine.DestroyNow(go);
                s_Loaded.Clear();
            }
            int handle = s_NextHandle++;
            s_Names[handle] = sceneName;
            s_Loaded.Add(handle);
            if (mode == LoadSceneMode.Single || s_Active == 0)
                s_Active = handle;
            int outer = s_Building;
            s_Building = handle;
            try
            {
                build();
            }
            finally
            {
                s_Building = outer;
            }
        }

        // The scene a new GameObject belongs to: the one being built, else the active one.
        internal static int HandleForNewObject() { return s_Building != 0 ? s_Building : s_Active; }

        internal static bool IsLoaded(int handle) { return s_Loaded.Contains(handle) || handle == DontDestroyOnLoadHandle; }

        internal static void ResetLoaded()
        {
            s_Loaded.Clear();
            s_Pending.Clear();
            s_Active = 0;
            s_Building = 0;
        }
    }
}
