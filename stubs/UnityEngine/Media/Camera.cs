// Stand-in for UnityEngine's Camera: a state holder (nothing is drawn). Camera.main is the first enabled
// camera tagged "MainCamera" (or named "Main Camera"), else the first enabled camera; Render() makes the
// camera current and creates its target texture; the viewport mappings are plain perspective or
// orthographic projections, each the inverse of the other.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static Camera s_Current;

        [SerializeField] private int m_CullingMask = -1;
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private RenderTexture m_TargetTexture;

        public static Camera main
        {
            get
            {
                Camera[] cameras = allCameras;
                foreach (Camera c in cameras)
                    if (c.CompareTag("MainCamera"))
                        return c;
                foreach (Camera c in cameras)
                    if (c.name == "Main Camera")
                        return c;
                return cameras.Length > 0 ? cameras[0] : null;
            }
        }

        // The camera rendering right now (inside Render), else null.
        public static Camera current { get { return s_Current; } }

        public static Camera[] allCameras
        {
            get
            {
                var result = new System.Collections.Generic.List<Camera>();
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled)
                        result.Add(c);
                return result.ToArray();
            }
        }

        public int cullingMask
        {
            get { return m_CullingMask; }
            set { m_CullingMask = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        public float aspect
        {
            get
            {
                if (m_TargetTexture != null && m_TargetTexture.height > 0)
                    return (float)m_TargetTexture.width / m_TargetTexture.height;
                return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            }
        }

        public void Render()
        {
            Camera previous = s_Current;
            s_Current = this;
            try
            {
                if (m_TargetTexture != null && !m_TargetTexture.IsCreated())
                    m_TargetTexture.Create();
            }
            finally
            {
                s_Current = previous;
            }
        }

        // Viewport (0..1 across the view, z = distance along the view direction) of a world point.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeight(local.z);
            float halfWidth = halfHeight * aspect;
            return new Vector3(local.x / (2f * halfWidth) + 0.5f, local.y / (2f * halfHeight) + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeight(position.z);
            float halfWidth = halfHeight * aspect;
            var local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        // Half the view height at distance z in front of the camera.
        private float HalfHeight(float z)
        {
            if (m_Orthographic)
                return m_OrthographicSize;
            return Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * z;
        }
    }
}
