// Stand-in for Unity's physics as the game uses it: Box colliders with world AABB bounds, LayerMask with a
// fixed layer table, and trigger events (OnTriggerEnter/OnTriggerExit each frame for
// pairs that start or stop overlapping where one collider is a trigger). No dynamics.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>
        /// This is always true and cannot be set, unlike Unity, where a collider can be disabled.
        /// </summary>
        public bool enabled { get; } = true;

        public bool isTrigger { get; set; }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 half = size * 0.5f;
                var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y,
                        (i & 4) == 0 ? -half.z : half.z);
                    b.Encapsulate(transform.TransformPoint(center + corner));
                }
                return b;
            }
        }
    }

    public struct LayerMask
    {
        // Unity's built-in layers, then the project's own from 8 on.
        private static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Air", "CameraView", "DeadlyCollider", "ExistenceCollider", "GoldRush", "Pickup", "Player"
        };

        private int m_Mask;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
                return -1;
            return System.Array.IndexOf(s_Names, layerName);
        }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        // Run by Engine once a frame, after the Invoke timers.
        internal static void TickTriggers()
        {
            var colliders = new List<Collider>();
            var bounds = new List<Bounds>();
            foreach (GameObject go in Engine.GameObjects.ToArray())
            {
                if (!go.IsLive)
                    continue;
                foreach (Component c in go.m_Components)
                {
                    if (c is Collider col && col.enabled && !col.m_Destroyed)
                    {
                        colliders.Add(col);
                        bounds.Add(col.bounds);
                    }
                }
            }

            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // No Rigidbody is needed for a pair to trigger here, whereas Unity sends
                    // trigger messages only when at least one of the two has one.
                    if ((a.isTrigger || b.isTrigger) && a.m_GameObject != b.m_GameObject && bounds[i].Intersects(bounds[j]))
                        now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            }

            HashSet<(Collider, Collider)> before = s_Touching;
            s_Touching = now;
            // No OnTriggerStay is sent while a pair keeps overlapping, whereas Unity sends it
            // every physics step.
            foreach ((Collider a, Collider b) in now)
                if (!before.Contains((a, b)))
                    Send(a, b, "OnTriggerEnter");
            // A pair whose collider was disabled, deactivated or destroyed ends without OnTriggerExit, as in Unity.
            foreach ((Collider a, Collider b) in before)
                if (!now.Contains((a, b)) && IsLive(a) && IsLive(b))
                    Send(a, b, "OnTriggerExit");
        }

        private static bool IsLive(Collider c) { return !c.m_Destroyed && c.enabled && c.m_GameObject.IsLive; }

        private static void Send(Collider a, Collider b, string message)
        {
            foreach (Component c in a.m_GameObject.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                    Engine.SendMessageTo(mb, message, b);
            foreach (Component c in b.m_GameObject.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                    Engine.SendMessageTo(mb, message, a);
        }

        internal static void Reset() { s_Touching = new HashSet<(Collider, Collider)>(); }
    }
}
