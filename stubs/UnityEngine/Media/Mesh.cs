// Stand-ins for UnityEngine's Mesh (geometry reduced to its local bounds) and MeshFilter (mesh hands out a
// per-filter copy of the shared mesh, or a new empty mesh, as in Unity).
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Bounds m_Bounds;

        public Mesh()
        {
        }

        public Bounds bounds
        {
            get { return m_Bounds; }
            set { m_Bounds = value; }
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        [NonSerialized] private bool m_Owned;

        public Mesh mesh
        {
            get
            {
                if (!m_Owned)
                {
                    Mesh copy = new Mesh();
                    if (m_Mesh != null)
                    {
                        copy.name = m_Mesh.name + " Instance";
                        copy.bounds = m_Mesh.bounds;
                    }
                    m_Mesh = copy;
                    m_Owned = true;
                }
                return m_Mesh;
            }
        }
    }
}
