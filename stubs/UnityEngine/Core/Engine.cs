// Contract extra UnityEngine.Engine: the frame loop that plays the Unity player's part (Start, Update,
// coroutines, tweens, Invoke timers, triggers, LateUpdate, end of frame), plus the lifecycle messages
// (Awake/OnEnable/Start/Update/.../OnDestroy found by reflection once per type), Invoke timers and pending Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        private sealed class InvokeTimer
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
            public float Repeat;
        }

        private sealed class PendingDestroy
        {
            public Object Target;
            public double Due;
        }

        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<InvokeTimer> s_Invokes = new List<InvokeTimer>();
        private static readonly List<PendingDestroy> s_PendingDestroy = new List<PendingDestroy>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static double s_FixedAccumulator;

        public static int FrameCount { get { return Time.s_FrameCount; } }

        public static event Action TweenTick;

        public static void Step()
        {
            Input.BeginFrame();
            Time.Advance();
            SceneManager.TickOperations();

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started && IsRunning(mb))
                {
                    mb.m_Started = true;
                    SendMessageTo(mb, "Start");
                }
            }

            // Fixed steps of Time.fixedDeltaTime game time, as many as fit into the frames so far.
            s_FixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && s_FixedAccumulator >= Time.fixedDeltaTime - Time.Epsilon)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                SendToRunning("FixedUpdate");
            }

            SendToRunning("Update");
            Coroutines.Tick();
            TweenTick?.Invoke();
            TickInvokes();
            // Trigger callbacks are sent once per frame here, after Update and the coroutines;
            // Unity sends them in its physics step, next to FixedUpdate.
            Physics.TickTriggers();
            SendToRunning("LateUpdate");
            Coroutines.EndOfFrame();
            ProcessDestroys();
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
                Step();
        }

        /// <summary>
        /// Only OnApplicationQuit is sent and PlayerPrefs saved; on quitting, the Unity player also
        /// tears down the scene objects, which sends OnDisable and OnDestroy.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed)
                    SendMessageTo(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // For in-process tests: every scene object goes at once without callbacks; prefab assets stay.
        public static void Reset()
        {
            foreach (GameObject go in GameObjects.ToArray())
            {
                if (go.IsAsset)
                    continue;
                foreach (Component c in go.m_Components)
                    c.m_Destroyed = true;
                go.m_Destroyed = true;
                GameObjects.Remove(go);
            }
            s_Behaviours.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_FixedAccumulator = 0;
            Coroutines.Clear();
            Physics.Reset();
            SceneManager.ResetLoaded();
            Time.Reset();
            Input.Reset();
        }

        private static bool IsRunning(MonoBehaviour mb)
        {
            return mb.m_Awoken && mb.enabled && mb.m_GameObject.IsLive;
        }

        private static void SendToRunning(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && IsRunning(mb))
                    SendMessageTo(mb, message);
        }

        // ---- messages ----

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
            s_Methods[(type, name)] = found;
            return found;
        }

        // Calls the named method (any access, no parameter or one) on target; false when it has none.
        // An exception is logged as Unity does, and the frame goes on.
        internal static bool SendMessageTo(Object target, string name, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
                return false;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                    mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        // ---- lifecycle ----

        internal static void AwakeAndEnable(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.m_Destroyed)
                return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                s_Behaviours.Add(mb);
                SendMessageTo(mb, "Awake");
            }
            if (mb.enabled && !mb.m_EnableCalled && !mb.m_Destroyed && mb.m_GameObject.IsLive)
                EnableBehaviour(mb);
        }

        internal static void EnableBehaviour(MonoBehaviour mb)
        {
            mb.m_EnableCalled = true;
            SendMessageTo(mb, "OnEnable");
        }

        internal static void DisableBehaviour(MonoBehaviour mb)
        {
            if (!mb.m_EnableCalled)
                return;
            mb.m_EnableCalled = false;
            SendMessageTo(mb, "OnDisable");
        }

        // The GameObject has become active in a scene: Awake (first time) and OnEnable down its active subtree.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.IsLive)
                    return;
                AwakeAndEnable(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.IsLive)
                    Activate(child.m_GameObject);
        }

        // The GameObject has stopped being active: OnDisable down its subtree, and its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    DisableBehaviour(mb);
                    Coroutines.StopAll(mb);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                Deactivate(child.m_GameObject);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeTimer { Owner = owner, Method = method, Due = Time.s_Time + time, Repeat = repeat });
        }

        private static void TickInvokes()
        {
            foreach (InvokeTimer t in s_Invokes.ToArray())
            {
                while (s_Invokes.Contains(t) && Time.s_Time >= t.Due - Time.Epsilon)
                {
                    if (t.Owner.m_Destroyed)
                    {
                        s_Invokes.Remove(t);
                        break;
                    }
                    if (t.Repeat > 0f)
                        t.Due += t.Repeat;
                    else
                        s_Invokes.Remove(t);
                    SendMessageTo(t.Owner, t.Method);
                }
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_PendingDestroy.Add(new PendingDestroy { Target = obj, Due = Time.s_Time + t });
        }

        private static void ProcessDestroys()
        {
            int i = 0;
            while (i < s_PendingDestroy.Count)
            {
                PendingDestroy p = s_PendingDestroy[i];
                if (Time.s_Time >= p.Due - Time.Epsilon)
                {
                    s_PendingDestroy.RemoveAt(i);
                    DestroyNow(p.Target);
                }
                else
                {
                    i++;
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            switch (obj)
            {
                case GameObject go:
                    if (go.IsLive)
                        Deactivate(go);
                    var tree = new List<GameObject>();
                    CollectTree(go, tree);
                    foreach (GameObject g in tree)
                        foreach (Component c in g.m_Components.ToArray())
                            if (c is MonoBehaviour mb)
                            {
                                Coroutines.StopAll(mb);
                                if (mb.m_Awoken && !mb.m_Destroyed)
                                    SendMessageTo(mb, "OnDestroy");
                            }
                    go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g.m_Components)
                            c.m_Destroyed = true;
                        g.m_Destroyed = true;
                        GameObjects.Remove(g);
                    }
                    break;
                case Transform _:
                    Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead.");
                    break;
                case Component component:
                    if (component is MonoBehaviour behaviour)
                    {
                        DisableBehaviour(behaviour);
                        Coroutines.StopAll(behaviour);
                        if (behaviour.m_Awoken)
                            SendMessageTo(behaviour, "OnDestroy");
                    }
                    component.m_Destroyed = true;
                    component.m_GameObject.m_Components.Remove(component);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> result)
        {
            result.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
                CollectTree(child.m_GameObject, result);
        }
    }
}
