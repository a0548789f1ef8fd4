// Stand-in for the Unity engine's input, time, log and application: not Unity's code, written from
// what the game's scripts call. The host sets each frame's touches, key and mouse.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, Return, Escape, Space }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static bool mouseWasHeld;
        // Host side: the touches and key of the next frame, and the mouse as it stands.
        public static Touch[] touches = new Touch[0];
        public static KeyCode key;
        public static bool mouseHeld;
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled, simulateMouseWithTouches;

        public static int touchCount => touches.Length;
        public static bool anyKeyDown => key != KeyCode.None || GetMouseButtonDown(0);
        public static bool GetKeyDown(KeyCode k) => k != KeyCode.None && key == k;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !mouseWasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !mouseHeld && mouseWasHeld;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;

        internal static void EndFrame()
        {
            touches = new Touch[0];
            key = KeyCode.None;
            mouseWasHeld = mouseHeld;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; } = 1f / 60f;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Diagnostics.Trace.WriteLine(message);
    }

    public static class Application
    {
        public static bool quitRequested { get; internal set; }
        public static void Quit() => quitRequested = true;
    }
}
