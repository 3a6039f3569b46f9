// Stand-in for UnityEngine's Rect: an axis-aligned 2D rectangle given by x, y, width and height.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Rect : IEquatable<Rect>
    {
        private float m_XMin;
        private float m_YMin;
        private float m_Width;
        private float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_XMin = x;
            m_YMin = y;
            m_Width = width;
            m_Height = height;
        }

        public float x { get { return m_XMin; } set { m_XMin = value; } }
        public float y { get { return m_YMin; } set { m_YMin = value; } }
        public float width { get { return m_Width; } }
        public float height { get { return m_Height; } }

        /// <summary>
        /// These edges take the smaller or larger of the two sides, so a negative width or height
        /// is normalized both here and in Overlaps; Unity's xMin and yMin return the stored x and
        /// y, and its xMax and yMax return x + width and y + height.
        /// </summary>
        public float xMin { get { return Mathf.Min(m_XMin, m_XMin + m_Width); } }
        public float xMax { get { return Mathf.Max(m_XMin, m_XMin + m_Width); } }
        public float yMin { get { return Mathf.Min(m_YMin, m_YMin + m_Height); } }
        public float yMax { get { return Mathf.Max(m_YMin, m_YMin + m_Height); } }

        public bool Overlaps(Rect other)
        {
            return other.xMax > xMin && other.xMin < xMax && other.yMax > yMin && other.yMin < yMax;
        }

        public bool Equals(Rect other)
        {
            return m_XMin.Equals(other.m_XMin) && m_YMin.Equals(other.m_YMin) && m_Width.Equals(other.m_Width) && m_Height.Equals(other.m_Height);
        }

        public override bool Equals(object other) { return other is Rect r && Equals(r); }
        public override int GetHashCode() { return m_XMin.GetHashCode() ^ (m_Width.GetHashCode() << 2) ^ (m_YMin.GetHashCode() >> 2) ^ (m_Height.GetHashCode() >> 1); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
    }
}
