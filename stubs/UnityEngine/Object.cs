// Stand-in for Unity's engine: Object (null semantics, Destroy, Instantiate, Find), attributes, the serializer's copy and defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => (o == null || o is Object) && this == (Object)o;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Destruction happens at the end of the frame in which t seconds have passed.
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj != null) EngineHost.destroys.Add((obj, Time.now + t));
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in EngineHost.objects)
                if (go.activeInHierarchy)
                {
                    if (type.IsInstanceOfType(go)) found.Add(go);
                    found.AddRange(go.components.Where(type.IsInstanceOfType));
                }
            Array a = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
            for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
            return (Object[])a;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, position, rotation, true);
        public static Object Instantiate(Object original) => Instantiate(original, default, default, false);

        // Clones the whole hierarchy; references into it point to the clones, others stay.
        static Object Instantiate(Object original, Vector3 position, Quaternion rotation, bool place)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Unity's Instantiate also clones objects that are neither GameObjects nor Components,
            // such as materials; this stub throws for them instead.
            if (src == null) throw new ArgumentException("Instantiate needs a GameObject or Component");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component>();
            GameObject root = Clone(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            root.transform.lp = place ? position : src.transform.position;
            root.transform.lr = place ? rotation : src.transform.rotation;
            foreach (Component c in pairs)
            {
                var k = (Component)map[c];
                CopyFields(c, k, map, 0);
                if (c is Behaviour b) ((Behaviour)k).en = b.en;
                Defaults(k);
            }
            root.Refresh();
            return map[original];
        }

        static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf, live = false };
            map[src] = g;
            map[src.transform] = g.transform;
            Transform t = g.transform, s = src.transform;
            t.lp = s.lp; t.lr = s.lr; t.ls = s.ls;
            if (parent != null) { t.par = parent; parent.children.Add(t); }
            foreach (Component c in src.components)
                if (!(c is Transform))
                {
                    var k = (Component)New(c.GetType());
                    k.go = g;
                    g.components.Add(k);
                    map[c] = k;
                    pairs.Add(c);
                }
            foreach (Transform child in s.children) Clone(child.gameObject, t, map, pairs);
            return g;
        }

        // ---- The serializer: which fields it keeps, how it copies them, and the values it never leaves null.

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // Public or [SerializeField] fields of a serializable type; an engine component keeps all its state.
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type k = type; k != null && k != typeof(object) && k != typeof(Object) && k != typeof(Component)
                 && k != typeof(Behaviour) && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || k.Assembly == typeof(Object).Assembly))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static Type Element(Type t) =>
            t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool Serializable(Type t)
        {
            Type e = Element(t);
            if (e != null) return (!t.IsArray || t.GetArrayRank() == 1) && Element(e) == null && Serializable(e);
            // Any non-generic struct counts as serializable here; Unity keeps a custom struct only
            // when it is marked [Serializable], besides primitives, enums and its own built-in
            // structs.
            return !t.IsGenericType && (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || SerialClass(t));
        }

        static bool SerialClass(Type t) =>
            t.IsClass && !t.IsAbstract && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && (t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true);

        static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
                case Array a:
                    Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth), i);
                    return r;
                case IList l when Element(v.GetType()) != null:
                    var n = (IList)New(v.GetType());
                    foreach (object x in l) n.Add(Copy(x, map, depth));
                    return n;
            }
            // Past this nesting depth a plain class instance is handed back as is, so the clone
            // and the original share it; Unity's Instantiate copies such instances by value
            // instead.
            if (v.GetType().IsValueType || depth > 7) return v;
            object c = New(v.GetType());
            CopyFields(v, c, map, depth + 1);
            return c;
        }

        // Null arrays and lists become empty, null serializable classes new, all the way down.
        internal static void Defaults(object o, int depth = 0)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                Type t = f.FieldType, e = Element(t);
                object v = f.GetValue(o);
                if (v == null && t == typeof(string)) f.SetValue(o, "");
                if (v == null && (e != null || SerialClass(t)))
                    f.SetValue(o, v = t.IsArray ? Array.CreateInstance(e, 0) : New(t));
                if (v != null && e != null && SerialClass(e))
                    foreach (object x in (IEnumerable)v) { if (x != null) Defaults(x, depth + 1); }
                else if (v != null && SerialClass(t)) Defaults(v, depth + 1);
            }
        }
    }

    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        /// <summary>
        /// Unity's RequireComponent also has constructors taking two or three types; this stub
        /// takes only one.
        /// </summary>
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    // Flash-export markers; they change nothing here.
    public sealed class NotConvertedAttribute : Attribute { }
    public sealed class NotRenamedAttribute : Attribute { }
}
