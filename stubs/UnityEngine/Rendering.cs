// Stand-in for Unity's engine: renderers, materials, textures, sprites and text meshes hold their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material[] mats = new Material[0];
        public bool enabled = true;
        public int sortingOrder;

        /// <summary>
        /// Unity's isVisible is true only while some camera renders the object; here it only needs
        /// the renderer enabled and the object active.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;

        public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set => mats = new[] { value }; }
        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = value ?? new Material[0]; }

        // As in Unity, reading `material(s)` gives this renderer its own copy of a shared material.
        public Material material { get => Own(0); set => sharedMaterial = value; }
        public Material[] materials
        {
            get { for (int i = 0; i < Mathf.Max(1, mats.Length); i++) Own(i); return sharedMaterials; }
            set => sharedMaterials = value;
        }

        Material Own(int i)
        {
            Material m = i < mats.Length ? mats[i] : null;
            if (m != null && m.owner == this) return m;
            m = m == null ? new Material() : new Material(m) { name = m.name + " (Instance)" };
            m.owner = this;
            Material[] copy = new Material[Mathf.Max(i + 1, mats.Length)];
            mats.CopyTo(copy, 0);
            copy[i] = m;
            mats = copy;
            return m;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public Font font = Font.Default;
        public int fontSize;
        public TextAnchor anchor = TextAnchor.UpperLeft;
    }

    public class Material : Object
    {
        internal Renderer owner;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        /// <summary>
        /// Unity has no parameterless Material constructor; a material there is made from a shader
        /// or copied from another material.
        /// </summary>
        public Material() { name = "Default-Material"; colors["_Color"] = Color.white; }
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.clear;
        public void SetColor(string name, Color value) => colors[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureScale(string name) => scales.TryGetValue(name, out Vector2 v) ? v : Vector2.one;
        public void SetTextureScale(string name, Vector2 value) => scales[name] = value;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        Sprite() { }

        /// <summary>
        /// The pivot and pixelsPerUnit arguments are ignored here; Unity's Sprite.Create uses them
        /// for the sprite's pivot and world size.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect };
    }

    public class Font : Object
    {
        internal static readonly Font Default = new Font("Arial");
        public Material material;

        public Font() { material = new Material { name = "Font Material" }; }
        public Font(string name) : this() { this.name = name; }
    }
}
