// Stand-in for Unity's engine: immediate-mode GUI; a control returns true in the frame in which a touch goes down on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        // The current group: where its (0, 0) lies on screen, the screen part it shows, and the GUILayout cursor.
        internal struct Area { public Vector2 origin; public Rect clip; public float width, layoutY; }
        internal static Area area;
        static readonly Stack<Area> groups = new Stack<Area>();
        static int frame = -1;

        public static Color color { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;

        // Each frame's GUI starts at the screen's top left.
        internal static void Begin()
        {
            if (Time.frame == frame) return;
            frame = Time.frame;
            groups.Clear();
            area = new Area { clip = new Rect(0, 0, Screen.width, Screen.height), width = Screen.width };
        }

        internal static bool Pressed(Rect r)
        {
            if (!Input.GetMouseButtonDown(0)) return false;
            Vector3 m = Input.mousePosition;
            Vector2 p = new Vector2(m.x, Screen.height - m.y);
            return area.clip.Contains(p) && new Rect(area.origin.x + r.x, area.origin.y + r.y, r.width, r.height).Contains(p);
        }

        // Enters a group whose content is shifted by `scroll` inside `view` (in the current group's coordinates).
        internal static void Push(Rect view, Vector2 scroll)
        {
            groups.Push(area);
            float x = area.origin.x + view.x, y = area.origin.y + view.y;
            Rect c = area.clip;
            float x0 = Mathf.Max(x, c.xMin), y0 = Mathf.Max(y, c.yMin);
            area = new Area
            {
                origin = new Vector2(x - scroll.x, y - scroll.y),
                clip = new Rect(x0, y0, Mathf.Max(0, Mathf.Min(x + view.width, c.xMax) - x0), Mathf.Max(0, Mathf.Min(y + view.height, c.yMax) - y0)),
                width = view.width
            };
        }

        /// <summary>
        /// Returns true in the frame a touch goes down inside the rect and draws nothing, while
        /// Unity's button fires when the press is released over it.
        /// </summary>
        public static bool Button(Rect position, string text) { Begin(); return Pressed(position); }
        public static bool Button(Rect position, GUIContent content) { Begin(); return Pressed(position); }
        public static void Label(Rect position, string text) { Begin(); }
        public static void BeginGroup(Rect position) { Begin(); Push(position, Vector2.zero); }
        public static void EndGroup() { Begin(); if (groups.Count > 0) area = groups.Pop(); }
    }

    // Lays controls out top-down in the current group, one fixed-height line each unless Width/Height say otherwise.
    public static class GUILayout
    {
        const float LineHeight = 20f;

        /// <summary>
        /// Each control takes a fixed 20-pixel line at the group's full width with no spacing,
        /// while Unity sizes layout controls from their style and content.
        /// </summary>
        static Rect Next(GUILayoutOption[] options)
        {
            GUI.Begin();
            float w = GUI.area.width, h = LineHeight;
            foreach (GUILayoutOption o in options)
                if (o.width) w = o.value; else h = o.value;
            Rect r = new Rect(0, GUI.area.layoutY, w, h);
            GUI.area.layoutY += h;
            return r;
        }

        public static bool Button(string text, params GUILayoutOption[] options) => GUI.Pressed(Next(options));
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => GUI.Pressed(Next(options));
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => GUI.Pressed(Next(options)) ? !value : value;
        public static void Label(string text, params GUILayoutOption[] options) => Next(options);

        /// <summary>
        /// The scroll position comes back unchanged, because nothing here scrolls, while Unity's
        /// scroll view updates it from dragging and the scrollbars.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            GUI.Push(Next(options), scrollPosition);
            return scrollPosition;
        }
        public static void EndScrollView() => GUI.EndGroup();

        public static GUILayoutOption Width(float width) => new GUILayoutOption(true, width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption(false, height);
    }

    public sealed class GUILayoutOption
    {
        internal readonly bool width;
        internal readonly float value;
        internal GUILayoutOption(bool width, float value) { this.width = width; this.value = value; }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent() : this("") { }
        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), onHover = new GUIStyleState();
        public RectOffset padding = new RectOffset();
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }
}
