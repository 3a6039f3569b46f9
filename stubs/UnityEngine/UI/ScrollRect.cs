// Stand-in for UnityEngine.UI's ScrollRect: the content moved inside the viewport. The vertical
// position is 0 at the bottom and 1 at the top, read from and written to content's anchoredPosition
// (content is taken to be a child of the viewport).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [SerializeField]
        private RectTransform m_Content;
        [SerializeField]
        private RectTransform m_Viewport;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        private RectTransform ViewRect
        {
            get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
        }

        public float verticalNormalizedPosition
        {
            get
            {
                if (m_Content == null)
                    return 0f;
                Rect view = ViewRect.rect;
                Rect contentRect = m_Content.rect;
                float contentMin = m_Content.localPosition.y + contentRect.y;
                if (contentRect.height <= view.height)
                    return view.y > contentMin ? 1f : 0f;
                return (view.y - contentMin) / (contentRect.height - view.height);
            }
            set
            {
                if (m_Content == null)
                    return;
                Rect view = ViewRect.rect;
                Rect contentRect = m_Content.rect;
                float contentMin = m_Content.localPosition.y + contentRect.y;
                float hidden = contentRect.height - view.height;
                float wantedMin = view.y - value * hidden;
                Vector2 position = m_Content.anchoredPosition;
                m_Content.anchoredPosition = new Vector2(position.x, position.y + wantedMin - contentMin);
            }
        }
    }
}
