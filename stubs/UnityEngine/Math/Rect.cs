// Stand-in for UnityEngine.Rect (headless engine stand-in; see README).
namespace UnityEngine
{
    public struct Rect
    {
        float m_X;
        float m_Y;
        float m_Width;
        float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_X = x;
            m_Y = y;
            m_Width = width;
            m_Height = height;
        }

        /// <summary>
        /// Read-only in this stub; Unity lets these be set.
        /// </summary>
        public float x { get { return m_X; } }
        public float y { get { return m_Y; } }
        public float width { get { return m_Width; } }
        public float height { get { return m_Height; } }

        public float xMin { get { return m_X; } }
        public float yMin { get { return m_Y; } }
        public float xMax { get { return m_X + m_Width; } }
        public float yMax { get { return m_Y + m_Height; } }
        public Vector2 size { get { return new Vector2(m_Width, m_Height); } }
    }
}
