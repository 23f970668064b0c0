// Stand-in for UnityEngine.SpriteRenderer: keeps its sprite; starts with its own default material (see README).
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        // Serialized, so a placeholder gets a blank sprite as a prefab would have one.
        [SerializeField]
        Sprite m_Sprite;

        public SpriteRenderer()
        {
            sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        }

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public bool flipX { get; set; }
    }
}
