// Stand-in for Unity's engine (UnityEngine): the pointer, wheel and keyboard, whose state the host
// sets for one frame from the player's typed lines.
namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Return
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        /// <summary>
        /// The left button: pressed this frame, and held.
        /// </summary>
        public static bool mouseButtonDown, mouseButton;
        public static float scrollWheel;
        public static KeyCode keyDown;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseButtonDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseButton;
        }

        public static float GetAxis(string axisName)
        {
            return axisName == "Mouse ScrollWheel" ? scrollWheel : 0f;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key == keyDown;
        }
    }
}
