// Stand-in for UnityEngine.Sprite: a rect of a texture at 100 pixels per unit (see README).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Vector2 pivot = new Vector2(0.5f, 0.5f);

        // A blank 100x100 sprite, for placeholders (made by reflection).
        Sprite()
        {
            texture = new Texture2D(100, 100, TextureFormat.RGBA32, false);
            textureRect = new Rect(0f, 0f, 100f, 100f);
        }

        public Texture2D texture { get; private set; }
        public Rect textureRect { get; private set; }

        // Local bounds in world units, centred by the pivot (0..1 of the rect).
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(textureRect.width / 100f, textureRect.height / 100f, 0f);
                return new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f), size);
            }
        }
    }
}
