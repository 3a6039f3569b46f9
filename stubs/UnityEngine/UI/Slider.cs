// Stand-in for UnityEngine.UI's Slider: a value kept between minValue and maxValue. Nothing is drawn;
// handleRect is only held.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [SerializeField]
        private RectTransform m_HandleRect;
        [SerializeField]
        private float m_MinValue;
        [SerializeField]
        private float m_MaxValue = 1f;
        [SerializeField]
        private float m_Value;

        public RectTransform handleRect
        {
            get { return m_HandleRect; }
            set { m_HandleRect = value; }
        }

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue == value)
                    return;
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue == value)
                    return;
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public virtual float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        /// <summary>
        /// Unity's Slider also rounds when wholeNumbers is set and raises onValueChanged when the
        /// clamped value changes. This stub has neither, so a value change notifies nobody.
        /// </summary>
        private void Set(float input)
        {
            m_Value = Mathf.Clamp(input, m_MinValue, m_MaxValue);
        }
    }
}
