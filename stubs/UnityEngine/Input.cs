// Stand-in for Unity's Input: no keyboard, mouse or touch input ever arrives.
namespace UnityEngine
{
    public static class Input
    {
        /// <summary>
        /// Every query here gives zero, false or an empty touch; Unity reads the real devices.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;
        public static int touchCount => 0;

        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static Touch GetTouch(int index) => default;
    }
}
