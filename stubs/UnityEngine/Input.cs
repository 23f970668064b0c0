// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (headless engine stand-in; see
// README). The state is set through EngineLoop.SetTouches/SetMouseButton.

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>
    /// Only these two key codes exist here, while Unity's KeyCode has many more; Escape has the
    /// same value, 27, in both.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    // Built by the host or a test: new Touch { fingerId = 0, phase = TouchPhase.Began, position = p }.
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Touch[] pendingTouches;
        internal static Vector3 mousePos;
        internal static readonly bool[] heldButtons = new bool[3];
        private static Touch[] frameTouches = new Touch[0];
        private static bool[] buttons = new bool[3];
        private static bool[] lastButtons = new bool[3];

        public static bool multiTouchEnabled { get; set; } = true;

        // A touch moves the mouse and holds button 0, as on a device.
        public static bool simulateMouseWithTouches { get; set; } = true;

        public static Vector3 mousePosition
        {
            get { return mousePos; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])frameTouches.Clone(); }
        }

        public static int touchCount
        {
            get { return frameTouches.Length; }
        }

        public static bool GetMouseButton(int button)
        {
            return buttons[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttons[button] && !lastButtons[button];
        }

        // The device's keys (the back button) are not pressed headless.
        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            // This is never true here either, whereas Unity reports a key released during this
            // frame.
            return false;
        }

        internal static void BeginFrame()
        {
            Touch[] t = pendingTouches ?? new Touch[0];
            pendingTouches = null;
            frameTouches = multiTouchEnabled || t.Length <= 1 ? t : new[] { t[0] };
            lastButtons = buttons;
            buttons = (bool[])heldButtons.Clone();
            if (simulateMouseWithTouches && frameTouches.Length > 0)
            {
                mousePos = frameTouches[0].position;
                TouchPhase phase = frameTouches[0].phase;
                buttons[0] |= phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
            }
        }

        internal static void Reset()
        {
            pendingTouches = null;
            frameTouches = new Touch[0];
            mousePos = Vector3.zero;
            heldButtons[0] = heldButtons[1] = heldButtons[2] = false;
            buttons = new bool[3];
            lastButtons = new bool[3];
            multiTouchEnabled = true;
            simulateMouseWithTouches = true;
        }
    }
}
