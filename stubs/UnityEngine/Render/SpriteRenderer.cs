// Stand-in for UnityEngine.SpriteRenderer: keeps its sprite; starts with its own default material (see README).
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField]
        Sprite m_Sprite;
        [SerializeField]
        bool m_FlipX;

        public SpriteRenderer()
        {
            sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        }

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public bool flipX { get { return m_FlipX; } set { m_FlipX = value; } }
    }
}
