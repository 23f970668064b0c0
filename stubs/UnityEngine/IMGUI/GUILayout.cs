// Stand-in for UnityEngine.GUILayout (IMGUI; headless engine stand-in; see README).
// Controls answer through GUI's click and text queues; each records its rect for GetLastRect.
namespace UnityEngine
{
    public class GUILayout
    {
        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption(GUILayoutOption.Kind.Width, width);
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption(GUILayoutOption.Kind.Height, height);
        }

        public static GUILayoutOption MinHeight(float minHeight)
        {
            return new GUILayoutOption(GUILayoutOption.Kind.MinHeight, minHeight);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return Button(new GUIContent(text), options);
        }

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            // The style is ignored here, while Unity uses it to draw and size the button.
            return Button(new GUIContent(text), options);
        }

        public static bool Button(GUIContent content, params GUILayoutOption[] options)
        {
            Place(options);
            return GUI.TakeClick(content.text);
        }

        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return Toggle(value, new GUIContent(text), options);
        }

        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options)
        {
            Place(options);
            return GUI.TakeClick(content.text) ? !value : value;
        }

        public static void Box(GUIContent content, params GUILayoutOption[] options)
        {
            Place(options);
        }

        public static string TextArea(string text, params GUILayoutOption[] options)
        {
            // The text always comes back unchanged, as no typing reaches it here; Unity's TextArea
            // gives the edited text.
            Place(options);
            return text;
        }

        /// <summary>
        /// The groups do nothing here, so controls are not laid out side by side or stacked as in
        /// Unity.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        private static void Place(GUILayoutOption[] options)
        {
            float width = 0f;
            float height = 0f;
            foreach (GUILayoutOption option in options)
            {
                if (option.kind == GUILayoutOption.Kind.Width)
                {
                    width = option.value;
                }
                else if (option.kind == GUILayoutOption.Kind.Height || height < option.value)
                {
                    height = option.value;
                }
            }
            GUILayoutUtility.lastRect = new Rect(0f, 0f, width, height);
        }
    }
}
