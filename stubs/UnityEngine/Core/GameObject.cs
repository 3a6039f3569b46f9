// Stand-in for UnityEngine.GameObject: components, active state (driving Awake/OnEnable/OnDisable through Engine),
// layer, tag, Find, SendMessage. Also PrefabAsset, the contract's way to make prefab assets.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_AssetRoot;
        internal int m_SceneHandle;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_SceneHandle = SceneManager.HandleForNewObject();
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.GameObjects.Add(this);
            foreach (Type t in components)
                AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }

        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for any other
        /// value.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted here, and CompareTag is a plain string comparison; Unity rejects
        /// a tag that is not in its tag list, both on set and in CompareTag.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tag) { return this.tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = m_Transform.m_Parent;
                return m_ActiveSelf && (parent == null || parent.m_GameObject.activeInHierarchy);
            }
        }

        // An asset (prefab) is never awakened, updated nor found; a GameObject under an asset root is an asset too.
        internal bool IsAsset { get { return m_Transform.root.m_GameObject.m_AssetRoot; } }

        // Active in a scene: the condition for lifecycle callbacks.
        internal bool IsLive { get { return !m_Destroyed && !IsAsset && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            bool wasLive = IsLive;
            m_ActiveSelf = value;
            bool isLive = IsLive;
            if (!wasLive && isLive)
                Engine.Activate(this);
            else if (wasLive && !isLive)
                Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// DisallowMultipleComponent is ignored here, so a second copy of such a component is
        /// added; Unity refuses it.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null)
                    AddComponent(req.m_Type0);

            if (typeof(Transform).IsAssignableFrom(componentType))
                return ReplaceTransform(componentType);

            var component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            if (IsLive)
                Engine.AwakeAndEnable(component);
            return component;
        }

        // Adding a RectTransform (or other Transform kind) replaces the plain Transform, keeping place and children.
        internal Transform ReplaceTransform(Type transformType)
        {
            if (transformType.IsInstanceOfType(m_Transform))
                return m_Transform;
            Transform old = m_Transform;
            var t = (Transform)Activator.CreateInstance(transformType, true);
            t.m_GameObject = this;
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            t.m_Children.AddRange(old.m_Children);
            foreach (Transform child in t.m_Children)
                child.m_Parent = t;
            if (old.m_Parent != null)
                old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
            m_Components[0] = t;
            m_Transform = t;
            old.m_Destroyed = true;
            return t;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component[] GetComponents(Type type)
        {
            var result = new List<Component>();
            CollectOwn(type, result);
            return result.ToArray();
        }

        public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return null;
            Component own = GetComponent(type);
            if (own != null)
                return own;
            foreach (Transform child in m_Transform.m_Children)
            {
                Component found = child.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (found != null)
                    return found;
            }
            return null;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var result = new List<Component>();
            CollectInChildren(type, includeInactive, result);
            return result.ToArray();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy)
                    continue;
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        private void CollectOwn(Type type, List<Component> result)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    result.Add(c);
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            CollectOwn(type, result);
            foreach (Transform child in m_Transform.m_Children)
                child.m_GameObject.CollectInChildren(type, includeInactive, result);
        }

        private static T[] Cast<T>(Component[] components)
        {
            var result = new T[components.Length];
            for (int i = 0; i < components.Length; i++)
                result[i] = (T)(object)components[i];
            return result;
        }

        // A path with '/' is looked up from a root object down; a plain name matches any active scene object.
        public static GameObject Find(string name)
        {
            int slash = name.IndexOf('/');
            foreach (GameObject go in Engine.GameObjects)
            {
                if (go.m_Destroyed || go.IsAsset || !go.activeInHierarchy)
                    continue;
                if (slash < 0 && go.name == name)
                    return go;
                if (slash >= 0 && go.m_Transform.m_Parent == null && go.name == name.Substring(0, slash))
                {
                    Transform found = go.m_Transform.Find(name.Substring(slash + 1));
                    if (found != null && found.m_GameObject.activeInHierarchy)
                        return found.m_GameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Unity also has SendMessage with only a method name, SendMessageUpwards and
        /// BroadcastMessage; only these three overloads are here.
        /// </summary>
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in m_Components.ToArray())
                    if (c is MonoBehaviour && !c.m_Destroyed)
                        received |= Engine.SendMessageTo(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    // Contract extra: prefab assets made by the game's scene code.
    public static class PrefabAsset
    {
        public static GameObject Create(string name)
        {
            var go = new GameObject(name);
            go.m_AssetRoot = true;
            return go;
        }
    }
}
