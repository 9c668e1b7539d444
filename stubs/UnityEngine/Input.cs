// Stand-in for Unity's engine: Input as on an Android phone (one finger mirrored to the mouse, keys), and Screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; internal set; }
        public Vector2 position { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0, Escape = 27,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, LeftShift = 304, LeftControl = 306
    }

    public static class Input
    {
        static Touch touch;
        static bool touching;
        static Vector3 mouse;
        // Host events: 'd' down, 'm' move, 'u' up; one change of phase a frame.
        static readonly List<(char kind, Vector2 pos)> events = new List<(char, Vector2)>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

        public static int touchCount => touching ? 1 : 0;
        /// <summary>
        /// The index is ignored and the single touch comes back for any value, while Unity throws
        /// for an index out of range.
        /// </summary>
        public static Touch GetTouch(int index) => touch;
        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => button == 0 && touching && touch.phase != TouchPhase.Ended;
        public static bool GetMouseButtonDown(int button) => button == 0 && touching && touch.phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && touching && touch.phase == TouchPhase.Ended;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void Add(char kind, Vector2 pos) => events.Add((kind, pos));
        internal static void Key(KeyCode key, bool isDown)
        {
            if (!isDown) { held.Remove(key); return; }
            held.Add(key);
            pressed.Add(key);
        }

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
            if (touching && touch.phase == TouchPhase.Ended) touching = false;
            else if (touching) touch.phase = TouchPhase.Stationary;
            if (events.Count == 0) return;
            var e = events[0];
            events.RemoveAt(0);
            while (e.kind == 'm' && events.Count > 0 && events[0].kind == 'm') { e = events[0]; events.RemoveAt(0); }
            if (e.kind == 'd') touching = true;
            else if (!touching) return;
            touch.phase = e.kind == 'd' ? TouchPhase.Began : e.kind == 'm' ? TouchPhase.Moved : TouchPhase.Ended;
            if (e.kind != 'u') mouse = touch.position = e.pos;
        }

        internal static void Clear()
        {
            touching = false;
            mouse = Vector3.zero;
            events.Clear();
            held.Clear();
            down.Clear();
            pressed.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen starts at 1280 by 720 and changes only through EngineHost.SetScreen, not with
        /// any window or device as in Unity.
        /// </summary>
        internal static int w = 1280, h = 720;
        public static int width => w;
        public static int height => h;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
