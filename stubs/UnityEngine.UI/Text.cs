// Stand-in for UnityEngine.UI.Text (headless engine stand-in; see README).
// Keeps its text and settings; layout and mesh go through the TextGenerator stand-in.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = string.Empty;
        // Unity's default size; the game never changes it.
        private const int FontSize = 14;
        private TextGenerator m_TextCache;
        private TextGenerator m_LayoutCache;

        // Unity skips font-texture rebuild callbacks while this is set; there are none headless.
        protected bool m_DisableFontTextureRebuiltCallback;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        [field: SerializeField]
        public Font font { get; set; }

        [field: SerializeField]
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;

        public TextGenerator cachedTextGenerator
        {
            get { return m_TextCache ?? (m_TextCache = new TextGenerator()); }
        }

        // No canvas scaling headless.
        public float pixelsPerUnit
        {
            get { return 1f; }
        }

        // The height of the text laid out at the rect's width.
        public virtual float preferredHeight
        {
            get
            {
                if (m_LayoutCache == null)
                {
                    m_LayoutCache = new TextGenerator();
                }
                m_LayoutCache.Populate(m_Text, GetGenerationSettings(new Vector2(rectTransform.rect.width, 0f)));
                float height = 0f;
                foreach (UILineInfo line in m_LayoutCache.lines)
                {
                    height += line.height;
                }
                return height / pixelsPerUnit;
            }
        }

        /// <summary>
        /// Unity also passes the font, font style, rich text, overflow and best-fit settings and
        /// its own line spacing; this stub fills only extents, the fixed size, anchor, color,
        /// pivot, a line spacing of 1 and the scale.
        /// </summary>
        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            TextGenerationSettings settings = new TextGenerationSettings();
            settings.generationExtents = extents;
            settings.fontSize = FontSize;
            settings.textAnchor = alignment;
            settings.color = color;
            settings.pivot = rectTransform.pivot;
            settings.lineSpacing = 1f;
            settings.scaleFactor = pixelsPerUnit;
            return settings;
        }

        public static Vector2 GetTextAnchorPivot(TextAnchor anchor)
        {
            int i = (int)anchor;
            return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
        }

        // Lays the text out in the rect and adds one quad per glyph.
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            if (font == null)
            {
                return;
            }
            m_DisableFontTextureRebuiltCallback = true;
            Rect rect = rectTransform.rect;
            cachedTextGenerator.Populate(text, GetGenerationSettings(rect.size));
            Vector2 pivot = GetTextAnchorPivot(alignment);
            Vector2 refPoint = new Vector2(rect.xMin + rect.width * pivot.x, rect.yMin + rect.height * pivot.y);
            Vector2 offset = PixelAdjustPoint(refPoint) - refPoint;
            List<UIVertex> verts = new List<UIVertex>();
            List<int> indices = new List<int>();
            foreach (UIVertex vertex in cachedTextGenerator.verts)
            {
                UIVertex v = vertex;
                v.position = v.position / pixelsPerUnit + new Vector3(offset.x, offset.y);
                verts.Add(v);
            }
            for (int q = 0; q + 3 < verts.Count; q += 4)
            {
                indices.AddRange(new[] { q, q + 1, q + 2, q + 2, q + 3, q });
            }
            toFill.Clear();
            toFill.AddUIVertexStream(verts, indices);
            m_DisableFontTextureRebuiltCallback = false;
        }
    }
}
