// Stand-in for UnityEngine.TextGenerationSettings: what TextGenerator.Populate lays text out by (see README).
namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public float scaleFactor;
        public TextAnchor textAnchor;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }
}
