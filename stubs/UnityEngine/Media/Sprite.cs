// Stand-in for UnityEngine's Sprite: a rectangle of a texture (nothing is drawn).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Rect m_Rect;

        private Sprite(Rect rect)
        {
            m_Rect = rect;
        }

        public Rect rect { get { return m_Rect; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        /// <summary>
        /// The pivot and pixelsPerUnit are ignored here, while Unity uses them for the sprite's
        /// pivot and world size.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null)
            {
                Debug.LogError("Sprite.Create: texture is null.");
                return null;
            }
            if (rect.x < 0f || rect.y < 0f || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                Debug.LogError("Could not create sprite: the rect lies outside the texture.");
                return null;
            }
            var sprite = new Sprite(rect);
            sprite.name = texture.name;
            return sprite;
        }
    }
}
