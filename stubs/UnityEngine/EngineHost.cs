// Stand-in for Unity's engine: the host side of the player: scenes, the frame loop, messages, coroutines and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static readonly List<(string name, AsyncOperation op)> loads = new List<(string, AsyncOperation)>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static bool building;   // a scene builder runs: Awake/OnEnable wait until it returns
        static bool endPhase;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
            foreach (GameObject go in objects.ToArray()) if (go.transform.par == null && !go.asset) DestroyNow(go);
            CurrentScene = name;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray()) if (go.transform.par == null) go.Refresh();
        }

        public static void Reset()
        {
            building = false;
            foreach (GameObject go in objects.ToArray()) if (go.transform.par == null) DestroyNow(go);
            // Objects made by OnDestroy (a Singleton's Instance found none) go too, as Unity cleans them up.
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            destroys.Clear();
            loads.Clear();
            routines.Clear();
            invokes.Clear();
            Physics.Clear();
            Input.Clear();
            Resources.Clear();
            PlayerPrefs.prefs = null;
            Time.now = 0;
            Time.frame = 0;
            QuitRequested = false;
            CurrentScene = null;
        }

        public static float FrameLength { get; set; } = 1 / 30f;

        public static void Frame()
        {
            Input.NextFrame();
            Broadcast(null);
            Broadcast("FixedUpdate");
            Physics.MouseDown();
            Broadcast("Update");
            RunRoutines(false);
            Guard(() => AfterUpdate?.Invoke());
            Broadcast("LateUpdate");
            Physics.Triggers();
            Broadcast("OnGUI");
            RunRoutines(true);
            for (int i = 0; i < destroys.Count;)
                if (destroys[i].at <= Time.now + 1e-5) { Object o = destroys[i].obj; destroys.RemoveAt(i); DestroyNow(o); }
                else i++;
            if (loads.Count > 0 && (loads[0].op == null || loads[0].op.allowSceneActivation))
            {
                var (name, op) = loads[0];
                loads.RemoveAt(0);
                LoadScene(name);
                if (op != null) op.isDone = true;
            }
            Time.now += FrameLength;
            Time.frame++;
        }

        public static void Run(float seconds)
        {
            double end = Time.now + seconds - 1e-5;
            while (Time.now < end && !QuitRequested) Frame();
        }

        public static void SetScreen(int width, int height) { Screen.w = width; Screen.h = height; }
        public static void TouchDown(Vector2 screenPos) => Input.Add('d', screenPos);
        public static void TouchMove(Vector2 screenPos) => Input.Add('m', screenPos);
        public static void TouchUp() => Input.Add('u', Vector2.zero);
        public static void KeyDown(KeyCode key) => Input.Key(key, true);
        public static void KeyUp(KeyCode key) => Input.Key(key, false);

        public static void ApplicationPause(bool paused)
        {
            foreach (GameObject go in objects.ToArray()) SendAll(go, "OnApplicationPause", true, paused);
        }

        public static bool QuitRequested { get; internal set; }
        public static string CurrentScene { get; private set; }
        public static string ResourcesPath { get; set; } = AppContext.BaseDirectory + "Resources";
        public static string PlayerPrefsPath { get; set; } = AppContext.BaseDirectory + "player.prefs";
        public static event Action AfterUpdate;

        public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.IsAsset).ToList();

        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            go.Refresh();
            return go;
        }

        // ---- Messages

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // A method by name, private ones and those of base classes included.
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
            return methods[(type, name)] = m;
        }

        // Calls the message with the argument if it takes one; a returned IEnumerator runs as a coroutine.
        internal static void Send(Component c, string message, object arg = null)
        {
            MethodInfo m = Method(c.GetType(), message);
            if (m == null) return;
            Guard(() =>
            {
                object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && c is MonoBehaviour mb) StartRoutine(mb, e, null);
            });
        }

        // Unity logs a script's exception and goes on.
        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogError(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
        }

        // To the behaviours of an active object: the enabled ones, or all.
        internal static void SendAll(GameObject go, string message, bool all, object arg = null)
        {
            foreach (Component c in go.components.ToArray())
                if (go.live && c is Behaviour b && !b.destroyed && (all ? b.awoke : b.onEnabled)) Send(b, message, arg);
        }

        // To every enabled behaviour, each started first.
        static void Broadcast(string message)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.live)
                    foreach (Component c in go.components.ToArray())
                        if (c is Behaviour b && b.onEnabled && !b.destroyed)
                        {
                            if (!b.startCalled) { b.startCalled = true; Send(b, "Start"); }
                            if (message != null && b.onEnabled) Send(b, message);
                        }
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed || b.go == null || !b.go.live) return;
            if (!b.awoke) { b.awoke = true; Send(b, "Awake"); }
            if (b.en && !b.onEnabled && b.go.live && !b.destroyed) { b.onEnabled = true; Send(b, "OnEnable"); }
        }

        internal static void Sleep(Component c)
        {
            if (c is Behaviour b && b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
        }

        // ---- Destruction

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                go.transform.par?.children.Remove(go.transform);
                go.transform.par = null;
                Kill(go);
            }
            else if (o is Transform) Debug.LogError("Can't destroy a Transform: destroy its GameObject instead");
            else if (o is Component c) { Kill(c); c.go.components.Remove(c); }
            else o.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            foreach (Transform t in go.transform.children.ToArray()) Kill(t.go);
            foreach (Component c in go.components.ToArray()) Kill(c);
            go.live = false;
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Kill(Component c)
        {
            Sleep(c);
            if (c is Behaviour b && b.awoke && !c.destroyed) Send(c, "OnDestroy");
            if (c is MonoBehaviour m)
            {
                StopRoutines(m, null);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, m));
            }
            c.destroyed = true;
        }

        // ---- Coroutines and Invoke

        internal sealed class Call
        {
            internal readonly MonoBehaviour owner;
            internal readonly string name;
            internal readonly float rate;
            internal double due;
            internal Call(MonoBehaviour owner, string name, float time, float rate) { this.owner = owner; this.name = name; this.rate = rate; due = Time.now + time; }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in routines.Where(c => ReferenceEquals(c.owner, owner) && (name == null || c.name == name)).ToList())
            {
                c.done = true;
                routines.Remove(c);
            }
        }

        // Runs the routine to its next yield and notes what it waits for.
        static void Step(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                routines.Remove(c);
                if (c.parent != null && !c.parent.done) Step(c.parent);
                return;
            }
            object y = c.routine.Current;
            c.readyFrame = Time.frame + 1;
            c.resumeAt = 0;
            c.endOfFrame = false;
            c.child = null;
            if (y is IEnumerator e) y = StartRoutine(c.owner, e, null);
            if (y is WaitForSeconds w) c.resumeAt = Time.now + w.seconds;
            else if (y is WaitForEndOfFrame) { c.endOfFrame = true; c.readyFrame = endPhase ? Time.frame + 1 : Time.frame; }
            else if (y is Coroutine k && !k.done) { c.child = k; k.parent = c; }
        }

        static void RunRoutines(bool endOfFrame)
        {
            endPhase = endOfFrame;
            foreach (Coroutine c in routines.ToArray())
                if (!c.done && c.child == null && c.endOfFrame == endOfFrame && c.readyFrame <= Time.frame && c.resumeAt <= Time.now + 1e-5)
                    Step(c);
            if (!endOfFrame)
                foreach (Call i in invokes.ToArray())
                    if (i.due <= Time.now + 1e-5 && invokes.Contains(i))
                    {
                        if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                        if (!i.owner.destroyed) Send(i.owner, i.name);
                    }
            endPhase = false;
        }
    }
}
