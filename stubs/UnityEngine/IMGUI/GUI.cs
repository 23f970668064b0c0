// Stand-in for UnityEngine.GUI (IMGUI; headless engine stand-in; see README).
// Nothing is drawn; clicks come from the stand-in-only Click.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        private static readonly List<string> s_Clicks = new List<string>();

        public static GUISkin skin { get; set; } = new GUISkin();

        // Stand-in only: the next button (or toggle, which flips) drawn with exactly this label is clicked, once.
        public static void Click(string label)
        {
            s_Clicks.Add(label);
        }

        internal static bool TakeClick(string label)
        {
            return s_Clicks.Remove(label ?? string.Empty);
        }

        public static bool Button(Rect position, string text)
        {
            return TakeClick(text);
        }

        // Nobody types headless: the text stays as it is.
        public static string TextArea(Rect position, string text)
        {
            return text;
        }

        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
        {
        }
    }
}
