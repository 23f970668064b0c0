// Stand-in for UnityEngine.GUI (IMGUI; headless engine stand-in; see README).
// Nothing is drawn; clicks and typed text come from the stand-in-only Click and TypeText.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        private static readonly List<string> s_Clicks = new List<string>();
        private static readonly Queue<string> s_Texts = new Queue<string>();

        public static GUISkin skin { get; set; } = new GUISkin();

        // Stand-in only: the next button (or toggle, which flips) drawn with exactly this label is clicked, once.
        public static void Click(string label)
        {
            s_Clicks.Add(label);
        }

        // Stand-in only: the next text area drawn returns this text instead of its own, once.
        public static void TypeText(string text)
        {
            s_Texts.Enqueue(text);
        }

        internal static bool TakeClick(string label)
        {
            return s_Clicks.Remove(label ?? string.Empty);
        }

        internal static string TakeText(string text)
        {
            return s_Texts.Count > 0 ? s_Texts.Dequeue() : text;
        }

        public static bool Button(Rect position, string text)
        {
            return TakeClick(text);
        }

        public static string TextArea(Rect position, string text)
        {
            return TakeText(text);
        }

        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
        {
        }
    }
}
