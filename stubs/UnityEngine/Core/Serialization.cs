// Stand-in for Unity's serialization rules (which fields are serialized) and for the cloning behind
// Object.Instantiate: serialized fields copied, [Serializable] values and arrays/lists deep-copied, references to
// objects inside the cloned hierarchy pointing into the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializationRules
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        private static readonly HashSet<Type> s_CoreTypes = new HashSet<Type>
        {
            typeof(Object), typeof(GameObject), typeof(Component), typeof(Transform), typeof(Behaviour),
            typeof(MonoBehaviour), typeof(ScriptableObject)
        };

        internal static bool IsStubType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        // Unity's rule for game types: public or [SerializeField], not [NonSerialized], not static/readonly/const,
        // of a serializable type. Stand-in types (this library) keep all their instance fields but [NonSerialized]
        // ones, since their state is what Unity keeps natively. Fields of the core object types are not included.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] cached))
                return cached;
            var result = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null && t != typeof(object) && !s_CoreTypes.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                    if (IsSerialized(f))
                        result.Add(f);
            cached = result.ToArray();
            s_Fields[type] = cached;
            return cached;
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsLiteral)
                return false;
            if (IsStubType(f.DeclaringType))
                return true;
            if (f.IsInitOnly)
                return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                return false;
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
                return true;
            if (typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableElement(t.GetGenericArguments()[0]);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t))
                return false;
            if (IsStubType(t))
                return true;
            if (t.Assembly == typeof(object).Assembly)
                return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsSerializableElement(Type t)
        {
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
                return false;
            return IsSerializableType(t);
        }
    }

    internal static class Cloner
    {
        private const int MaxDepth = 10;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                Object copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    Engine.SendMessageTo(copy, "Awake");
                    Engine.SendMessageTo(copy, "OnEnable");
                }
                return copy;
            }

            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CreateTree(source, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                if (pair.Key is Behaviour b)
                    ((Behaviour)pair.Value).enabled = b.enabled;
                CopyFields(pair.Key, pair.Value, map, 0);
            }
            clone.name = source.name + "(Clone)";

            Transform t = clone.m_Transform;
            Vector3 worldPosition = source.m_Transform.position;
            Quaternion worldRotation = source.m_Transform.rotation;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (worldSpace || parent == null)
            {
                t.position = worldPosition;
                t.rotation = worldRotation;
            }

            if (clone.IsLive)
                Engine.Activate(clone);
            return original is Component ? (Object)map[original] : clone;
        }

        private static GameObject CreateTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;

            Transform srcT = source.m_Transform;
            Transform t = go.ReplaceTransform(srcT.GetType());
            t.m_LocalPosition = srcT.m_LocalPosition;
            t.m_LocalRotation = srcT.m_LocalRotation;
            t.m_LocalScale = srcT.m_LocalScale;
            map[srcT] = t;
            pairs.Add(new KeyValuePair<Component, Component>(srcT, t));

            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                    continue;
                var copy = (Component)New(c.GetType());
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }

            foreach (Transform child in srcT.m_Children)
            {
                GameObject childClone = CreateTree(child.m_GameObject, map, pairs);
                childClone.m_Transform.m_Parent = t;
                t.m_Children.Add(childClone.m_Transform);
            }
            return go;
        }

        private static object New(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        // Copies the serialized fields of source into target (both of the same type).
        internal static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializationRules.SerializedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null)
                return null;
            if (value is Object o)
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate)
                return value;
            if (depth >= MaxDepth)
                return type.IsValueType ? value : null;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (type.IsValueType)
            {
                if (SerializationRules.IsStubType(type))
                    return value;
                object boxed = value;
                CopyFields(value, boxed, map, depth + 1);
                return boxed;
            }
            if (SerializationRules.IsStubType(type) || SerializationRules.IsSerializableType(type))
            {
                object copy = New(type);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            // Other collections (a stand-in's dictionaries, sets) are copied shallowly, so clones do not share them.
            if (value is IEnumerable)
            {
                foreach (ConstructorInfo ctor in type.GetConstructors())
                {
                    ParameterInfo[] parameters = ctor.GetParameters();
                    if (parameters.Length == 1 && parameters[0].ParameterType.IsInterface
                        && parameters[0].ParameterType.IsAssignableFrom(type))
                        return ctor.Invoke(new[] { value });
                }
            }
            return value;
        }
    }
}
