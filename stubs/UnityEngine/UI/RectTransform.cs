// Stand-in for UnityEngine's RectTransform: a Transform with anchors, pivot and size. rect's size is the
// parent RectTransform's size times the anchor spread plus sizeDelta; anchoredPosition is localPosition
// measured from the anchor reference point in the parent's rect.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        [SerializeField]
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Rect rect
        {
            get
            {
                float width = m_SizeDelta.x;
                float height = m_SizeDelta.y;
                RectTransform parentRect = parent as RectTransform;
                if (parentRect != null)
                {
                    Rect p = parentRect.rect;
                    width += p.width * (m_AnchorMax.x - m_AnchorMin.x);
                    height += p.height * (m_AnchorMax.y - m_AnchorMin.y);
                }
                return new Rect(-m_Pivot.x * width, -m_Pivot.y * height, width, height);
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 local = localPosition;
                Vector2 reference = AnchorReferencePoint();
                return new Vector2(local.x - reference.x, local.y - reference.y);
            }
            set
            {
                Vector3 local = localPosition;
                Vector2 reference = AnchorReferencePoint();
                localPosition = new Vector3(value.x + reference.x, value.y + reference.y, local.z);
            }
        }

        // The point in the parent's rect (parent-local space) that anchoredPosition is measured from:
        // the anchors interpolated by the pivot.
        private Vector2 AnchorReferencePoint()
        {
            RectTransform parentRect = parent as RectTransform;
            if (parentRect == null)
                return new Vector2(0f, 0f);
            Rect p = parentRect.rect;
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2(p.x + p.width * ax, p.y + p.height * ay);
        }
    }
}
