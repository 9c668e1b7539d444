using UnityEngine;
using static Example.B;

namespace Example
{
    /// <summary>
    /// `utilities` (start option --scene utilities): the developer tools and helpers that no game
    /// scene holds. SoundUnitTests starts its looping sources; TestMoveSound moves with the keys
    /// W, A, S, D, LeftShift, LeftControl (its position shows in "TestMovePosition"); tapping
    /// "Spawn" takes a "Pooled" object from the ObjectPool, tapping one of those recycles it;
    /// "Atlas" applies the next part of the atlas.png/atlas.xml TextureAtlas; "Md5" hashes its text.
    /// </summary>
    static class Utilities
    {
        public static void Build()
        {
            GameObject cam = Obj("Main Camera", null, 0, 0, -20);
            cam.tag = "MainCamera";
            Camera c = cam.AddComponent<Camera>();
            c.orthographic = true;
            c.orthographicSize = 10;

            Add<SoundUnitTests>(Obj("SoundUnitTests", null, 0, 8, 0), "testClip", Resources.Load("tap_floor", typeof(AudioClip)), "amountOfSources", 3);
            GameObject mover = Obj("TestMoveSound", null, -6, 4, 0);
            Mesh(mover);
            Add<TestMoveSound>(mover, "speed", 30f);
            Add<UtilityButton>(Label("TestMovePosition", null, new Vector3(-6, 6, 0), null).gameObject, "kind", "Position");

            Add<ObjectPool>(Obj("ObjectPool", null, 0, -50, 0));
            GameObject pooled = Pic("Pooled", null, new Vector3(0, -100, 0), "pooled", 1, 1);
            pooled.AddComponent<PooledThing>();
            Add<UtilityButton>(Pic("Spawn", null, new Vector3(-6, -1, 0), "btn_spawn", 3, 1.5f), "kind", "Spawn", "prefab", EngineHost.Prefab(pooled));

            GameObject atlas = Pic("Atlas", null, new Vector3(2, -1, 0), "atlas", 3, 3);
            Add<UtilityButton>(atlas, "kind", "Atlas", "text", Label("AtlasPart", null, new Vector3(2, 1.5f, 0), null));
            Add<TextureAtlas>(atlas).Load("atlas");

            TextMesh md5 = Label("Md5", null, new Vector3(0, 2, 0), null);
            md5.text = "The Case";
            Box(md5.gameObject, 8, 1, 1);
            Add<UtilityButton>(md5.gameObject, "kind", "Md5", "text", md5);
        }
    }

    /// <summary>
    /// A pooled object: says when the pool hands it out or takes it back; a tap sends it back.
    /// </summary>
    class PooledThing : MonoBehaviour, IPooledObject
    {
        public void OnSpawn() { Debug.Log(name + " spawned"); }
        public void OnDespawn() { Debug.Log(name + " recycled"); }
        void OnMouseDown() { ObjectPool.Instance.Recycle(this); }
    }

    /// <summary>
    /// The developer's buttons (a tap runs the utility of its kind) and the position label.
    /// </summary>
    class UtilityButton : MonoBehaviour
    {
        public string kind;
        public GameObject prefab;
        public TextMesh text;
        int count;
        static readonly string[] parts = { "door", "key", "lamp", "nothing" };

        void Start()
        {
            if (kind == "Position") TestMoveSound.Instance.UpdatePosition += t => GetComponent<TextMesh>().text = t.position.x.ToString("0.0") + "," + t.position.y.ToString("0.0") + "," + t.position.z.ToString("0.0");
        }

        void OnMouseDown()
        {
            if (kind == "Spawn") ObjectPool.Instance.Spawn(prefab).transform.position = new Vector3(-6 + 2 * (count++ % 6), -6, 0);
            else if (kind == "Md5") text.text = MD5Wrapper.Md5Sum(text.text);
            else if (kind == "Atlas")
            {
                string part = parts[count++ % parts.Length];
                GetComponent<TextureAtlas>().ApplyTo(renderer.material, part);
                text.text = part + " " + renderer.material.GetTextureOffset("_MainTex") + " " + renderer.material.GetTextureScale("_MainTex");
            }
        }
    }
}
