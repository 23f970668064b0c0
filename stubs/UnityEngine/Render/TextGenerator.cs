// Stand-in for UnityEngine.TextGenerator: a rough monospace layout, one line per '\n' (see README).
using System.Collections.Generic;

namespace UnityEngine
{
    public class TextGenerator
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<UILineInfo> m_Lines = new List<UILineInfo>();

        // Four vertices per character, '\n' and spaces included (zero-width / blank quads), as in
        // Unity 5: character i starts at vertex 4 * i. Order: top-left, top-right, bottom-right, bottom-left.
        public IList<UIVertex> verts { get { return m_Verts; } }
        public IList<UILineInfo> lines { get { return m_Lines; } }

        // Characters are fontSize / 2 wide and lines fontSize * lineSpacing high, scaled by
        // scaleFactor; the block is placed in the extents around the pivot by the anchor.
        public bool Populate(string str, TextGenerationSettings settings)
        {
            m_Verts.Clear();
            m_Lines.Clear();
            str = str ?? "";
            float scale = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
            float size = (settings.fontSize > 0 ? settings.fontSize : 14) * scale;
            float charW = size * 0.5f;
            int lineH = (int)(size * (settings.lineSpacing > 0f ? settings.lineSpacing : 1f) + 0.5f);
            Vector2 ext = settings.generationExtents * scale;
            int anchor = (int)settings.textAnchor;
            string[] parts = str.Split('\n');
            float top = (1f - settings.pivot.y) * ext.y - (anchor / 3) * (ext.y - parts.Length * lineH) / 2f;
            float left = -settings.pivot.x * ext.x;
            int start = 0;
            for (int l = 0; l < parts.Length; l++)
            {
                float y = top - l * lineH;
                m_Lines.Add(new UILineInfo { startCharIdx = start, height = lineH });
                float x = left + (anchor % 3) * (ext.x - parts[l].Length * charW) / 2f;
                int count = parts[l].Length + (l < parts.Length - 1 ? 1 : 0);
                for (int i = 0; i < count; i++)
                {
                    float w = i < parts[l].Length ? charW : 0f;
                    AddVert(x, y, settings.color);
                    AddVert(x + w, y, settings.color);
                    AddVert(x + w, y - lineH, settings.color);
                    AddVert(x, y - lineH, settings.color);
                    x += w;
                }
                start += count;
            }
            return true;
        }

        void AddVert(float x, float y, Color c)
        {
            m_Verts.Add(new UIVertex { position = new Vector3(x, y, 0f), color = c });
        }
    }
}
