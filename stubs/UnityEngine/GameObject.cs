// Stand-in for Unity's engine: GameObject with its components, tag, layer and active state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool asset;   // a prefab: never active, gets no messages
        internal bool live;    // active and its components woken (Awake/OnEnable)

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            components.Add(transform);
            live = !EngineHost.building;
            EngineHost.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Camera camera => GetComponent<Camera>();

        internal bool IsAsset => asset || transform.par != null && transform.par.go.IsAsset;
        public bool activeInHierarchy => !destroyed && activeSelf && !asset && (transform.par == null || transform.par.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            Refresh();
        }

        // Brings the components in line with the active state: Awake/OnEnable or OnDisable, then the children.
        internal void Refresh()
        {
            if (EngineHost.building || destroyed) return;
            bool now = activeInHierarchy;
            if (now != live)
            {
                live = now;
                foreach (Component c in components.ToArray())
                {
                    if (live != now) break;
                    if (now) EngineHost.Wake(c);
                    else
                    {
                        EngineHost.Sleep(c);
                        if (c is MonoBehaviour m) EngineHost.StopRoutines(m, null);
                    }
                }
            }
            foreach (Transform t in transform.children.ToArray()) t.go.Refresh();
        }

        /// <summary>
        /// The name must match exactly, while Unity also accepts a path with '/' through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => EngineHost.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that no active object has gives null, and so does a tag that was never defined,
        /// which Unity rejects with an exception.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => EngineHost.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Looks the type up by name in the loaded assemblies (a script's class or an engine class).
        public Component AddComponent(string className)
        {
            Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className) ?? a.GetType("UnityEngine." + className))
                .FirstOrDefault(x => x != null && typeof(Component).IsAssignableFrom(x));
            if (t != null) return AddComponent(t);
            Debug.LogError("AddComponent: no component class named " + className);
            return null;
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.type != null && GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            Defaults(c);
            EngineHost.Wake(c);
            return c;
        }

        public T GetComponent<T>() => GetComponent(typeof(T)) is T t ? t : default;
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();

        // As in Unity 4: itself and its children, depth first, skipping inactive objects.
        public T GetComponentInChildren<T>() => GetComponentInChildren(typeof(T)) is T t ? t : default;
        public Component GetComponentInChildren(Type type) => InChildren(type).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => InChildren(typeof(T)).OfType<T>().ToArray();

        IEnumerable<Component> InChildren(Type type)
        {
            if (!activeSelf) return Enumerable.Empty<Component>();
            return components.Where(type.IsInstanceOfType).Concat(transform.children.SelectMany(t => t.go.InChildren(type)));
        }
    }
}
