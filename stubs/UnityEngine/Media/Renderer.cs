// Stand-ins for UnityEngine's Renderer, MeshRenderer and SkinnedMeshRenderer: nothing is drawn. A renderer
// holds its enabled flag and materials (material hands out a per-renderer copy, as in Unity); bounds is the
// world box of the mesh it shows.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        [NonSerialized] private bool m_MaterialsOwned;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetFirst(value); }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_MaterialsOwned = false;
            }
        }

        public Material material
        {
            get
            {
                OwnMaterials();
                return sharedMaterial;
            }
            set
            {
                SetFirst(value);
            }
        }

        public Material[] materials
        {
            get
            {
                OwnMaterials();
                return sharedMaterials;
            }
            set
            {
                sharedMaterials = value;
                m_MaterialsOwned = true;
            }
        }

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                Vector3 scale = transform.lossyScale;
                Vector3 size = Vector3.Scale(local.size, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                return new Bounds(transform.position + transform.rotation * Vector3.Scale(local.center, scale), size);
            }
        }

        internal virtual Bounds LocalBounds()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            Mesh mesh = filter != null ? filter.sharedMesh : null;
            return mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
        }

        private void SetFirst(Material value)
        {
            if (m_Materials.Length == 0)
                m_Materials = new Material[1];
            else
                m_Materials = (Material[])m_Materials.Clone();
            m_Materials[0] = value;
        }

        private void OwnMaterials()
        {
            if (m_MaterialsOwned)
                return;
            var copies = new Material[m_Materials.Length];
            for (int i = 0; i < copies.Length; i++)
                copies[i] = m_Materials[i] != null ? new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" } : null;
            m_Materials = copies;
            m_MaterialsOwned = true;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] private Mesh m_SharedMesh;

        public Mesh sharedMesh
        {
            get { return m_SharedMesh; }
            set { m_SharedMesh = value; }
        }

        internal override Bounds LocalBounds()
        {
            return m_SharedMesh != null ? m_SharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
        }
    }
}
