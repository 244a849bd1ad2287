// Stand-in for the Unity engine's Input: no touch unless a test or the host presses one through
// EnginePlayer.Press and EnginePlayer.Release; the edges (down, up) last one frame.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        Menu = 319
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        private static bool held, wasHeld, requested;
        private static Vector3 position, requestedPosition, lastPosition;
        private static KeyCode keyRequested, keyThisFrame;

        internal static void Press(Vector3 at)
        {
            requested = true;
            requestedPosition = at;
        }

        internal static void Release() { requested = false; }

        internal static void Key(KeyCode key) { keyRequested = key; }

        internal static void BeginFrame()
        {
            wasHeld = held;
            held = requested;
            lastPosition = position;
            position = requestedPosition;
            keyThisFrame = keyRequested;
            keyRequested = KeyCode.None;
        }

        public static Vector3 mousePosition { get { return position; } }

        public static int touchCount { get { return held || wasHeld ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            TouchPhase phase = held && !wasHeld ? TouchPhase.Began : !held ? TouchPhase.Ended : position == lastPosition ? TouchPhase.Stationary : TouchPhase.Moved;
            return new Touch { position = position, deltaPosition = position - lastPosition, phase = phase, tapCount = 1 };
        }

        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }

        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && keyThisFrame == key; }
        /// <summary>
        /// GetKeyUp and GetKey here match GetKeyDown; Unity tells press, hold and release apart.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && keyThisFrame == key; }
        public static bool GetKey(KeyCode key) { return key != KeyCode.None && keyThisFrame == key; }

        /// <summary>
        /// Always 0 in this stub; Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }

        public static bool multiTouchEnabled { get; set; }
    }
}
