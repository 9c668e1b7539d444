// Stand-in for Unity's engine: Component, Behaviour, MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public Renderer renderer => go.renderer;
        public Collider collider => go.collider;
        public override string name { get => go?.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public Component GetComponent(string type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public Component[] GetComponents(Type type) => go.GetComponents(type);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool en = true, awoke, onEnabled, startCalled;

        public bool enabled
        {
            get => en;
            set
            {
                if (en == value) return;
                en = value;
                if (value) EngineHost.Wake(this); else EngineHost.Sleep(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartRoutine(this, routine, null);

        /// <summary>
        /// A name with no matching method gives null here without a log, whereas Unity logs that
        /// the coroutine couldn't be started.
        /// </summary>
        public Coroutine StartCoroutine(string methodName) =>
            EngineHost.StartRoutine(this, EngineHost.Method(GetType(), methodName)?.Invoke(this, null) as IEnumerator, methodName);

        // As in Unity 4, this stops only the coroutines started by name.
        public void StopCoroutine(string methodName) => EngineHost.StopRoutines(this, methodName);

        /// <summary>
        /// A missing method is skipped here without a log, while Unity logs that it couldn't be
        /// called.
        /// </summary>
        public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.Call(this, methodName, time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineHost.invokes.Add(new EngineHost.Call(this, methodName, time, repeatRate));
        public void CancelInvoke(string methodName = null) =>
            EngineHost.invokes.RemoveAll(c => ReferenceEquals(c.owner, this) && (methodName == null || c.name == methodName));
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done, endOfFrame;
        internal int readyFrame;
        internal double resumeAt;
        internal Coroutine child, parent;   // the routine this one waits for, and the one waiting for this
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
