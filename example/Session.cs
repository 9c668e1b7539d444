using System.Text;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Plays Unity's part for one run of the game: registers the scenes, starts, and feeds in a
    /// finger and keys the way an Android phone would. The host program and the tests use it.
    /// </summary>
    public class Session
    {
        public static void RegisterScenes()
        {
            EngineHost.RegisterScene("initial", MenuScenes.Initial);
            EngineHost.RegisterScene(global::Scenes.MAIN_MENU, MenuScenes.MainMenu);
            EngineHost.RegisterScene(global::Scenes.MAIN, MainBeta.Build);
            EngineHost.RegisterScene(global::Scenes.CREDITS, MenuScenes.Credits);
            EngineHost.RegisterScene("utilities", Utilities.Build);
        }

        /// <summary>
        /// Starts as Unity does with the first scene (`initial`), or with another scene and, for
        /// main_beta, another initial GUI state (e.g. "MainMenu", "Credits").
        /// </summary>
        public void Start(string scene = "initial", string state = "Intro")
        {
            EngineHost.Reset();
            GA_Queue.Items.Clear();
            RegisterScenes();
            MainBeta.InitialState = state;
            EngineHost.LoadScene(scene);
            lastRelease = 0;
            Frames(3);
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n; i++) EngineHost.Frame();
        }

        public void Wait(float seconds)
        {
            EngineHost.Run(seconds);
        }

        /// <summary>
        /// A finger down on the object for one frame, then up (after waiting out the double-tap
        /// window, see Settle).
        /// </summary>
        public void Tap(string name)
        {
            Settle();
            TapAt(ScreenPosition(name));
        }

        public void TapAt(Vector2 screen)
        {
            Settle();
            EngineHost.TouchDown(screen);
            EngineHost.Frame();
            EngineHost.TouchUp();
            EngineHost.Frame();
            lastRelease = Time.time;
        }

        float lastRelease;

        /// <summary>
        /// InputManager reads a release within 0.5 s of the last tap (or of the start) as a double
        /// tap, not a tap: a finger that taps again waits that long first.
        /// </summary>
        void Settle()
        {
            float wait = lastRelease + 0.55f - Time.time;
            if (wait > 0) Wait(wait);
        }

        /// <summary>
        /// Down on one object, held still a moment, moved over ten frames onto the other (the first
        /// move starts a swipe), held there half a second (InputManager re-casts its ray every
        /// 0.4 s), then up.
        /// </summary>
        public void Drag(string from, string to)
        {
            Settle();
            Vector2 a = ScreenPosition(from), b = ScreenPosition(to);
            EngineHost.TouchDown(a);
            Frames(3);
            for (int i = 1; i <= 10; i++)
            {
                EngineHost.TouchMove(Vector2.Lerp(a, b, i / 10f));
                EngineHost.Frame();
            }
            Wait(0.5f);
            EngineHost.TouchUp();
            EngineHost.Frame();
            lastRelease = Time.time;
        }

        public void Key(KeyCode key)
        {
            EngineHost.KeyDown(key);
            EngineHost.Frame();
            EngineHost.KeyUp(key);
            EngineHost.Frame();
        }

        /// <summary>
        /// The GUI goes to the named state (GUIManager's StateGUI field, e.g. Credits), as the
        /// game's code changes state: for states that nothing in the scenes enters.
        /// </summary>
        public void State(string name)
        {
            GUIManager gui = (GUIManager)Object.FindObjectOfType(typeof(GUIManager));
            System.Reflection.FieldInfo f = typeof(GUIManager).GetField("StateGUI" + name);
            if (gui == null || gui.FSM == null || f == null) throw new System.ArgumentException("no GUI state named " + name);
            gui.FSM.ChangeState((GUIState)f.GetValue(gui));
            EngineHost.Frame();
        }

        /// <summary>
        /// The phone goes to the background and comes back.
        /// </summary>
        public void Pause()
        {
            EngineHost.ApplicationPause(true);
            EngineHost.Frame();
            EngineHost.ApplicationPause(false);
            EngineHost.Frame();
        }

        /// <summary>
        /// The active object of that name (one with a collider first), or for "icon:NAME" the coat's
        /// shown icon of that item.
        /// </summary>
        public static GameObject Find(string name)
        {
            GameObject found = null;
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.StartsWith("icon:"))
                {
                    GUIIconItem icon = go.GetComponent<GUIIconItem>();
                    if (icon != null && !icon.IsStatic && go.renderer.enabled && icon.ReferencedItem != null && icon.ReferencedItem.ItemName == name.Substring(5)) return go;
                }
                else if (go.name == name)
                {
                    if (go.collider != null && go.collider.enabled) return go;
                    if (found == null) found = go;
                }
            }
            return found;
        }

        /// <summary>
        /// Where the object is on the screen, through the enabled camera that shows its layer
        /// (the highest depth first). The stand-in's Camera has no culling mask: the scenes keep
        /// the GUI camera on the GUI layer, showing that layer only, and the world cameras off it.
        /// </summary>
        public static Vector2 ScreenPosition(string name)
        {
            GameObject go = Find(name);
            if (go == null) throw new System.ArgumentException("nothing to touch named " + name);
            Camera camera = CameraFor(go.layer);
            if (camera == null) throw new System.ArgumentException("no camera shows " + name);
            Vector3 p = camera.WorldToScreenPoint(go.collider != null ? go.collider.bounds.center : go.transform.position);
            return new Vector2(p.x, p.y);
        }

        static Camera CameraFor(int layer)
        {
            Camera best = null;
            foreach (Camera c in (Camera[])Object.FindObjectsOfType(typeof(Camera)))
            {
                bool gui = c.gameObject.layer == B.GuiLayer;
                if (c.enabled && gui == (layer == B.GuiLayer) && (best == null || c.depth > best.depth)) best = c;
            }
            return best;
        }

        /// <summary>
        /// What the screen shows, compactly: scene, GUI state, camera, the player's animation and
        /// inventory, then every visible object with its text or sprite.
        /// </summary>
        public string Look()
        {
            StringBuilder s = new StringBuilder("scene " + EngineHost.CurrentScene);
            GUIManager gui = (GUIManager)Object.FindObjectOfType(typeof(GUIManager));
            if (gui != null && gui.FSM != null && gui.FSM.CurrentState != null) s.Append(" | state " + gui.FSM.CurrentState.name);
            CameraManager cameras = (CameraManager)Object.FindObjectOfType(typeof(CameraManager));
            if (cameras != null && cameras.CurrentCamera != null) s.Append(" | camera " + cameras.CurrentCamera.name);
            Player player = (Player)Object.FindObjectOfType(typeof(Player));
            if (player != null)
            {
                Vector3 at = player.transform.position;
                s.Append(" | player at " + at.x.ToString("0.0") + "," + at.z.ToString("0.0"));
                Animator animator = player.GetComponent<Animator>();
                foreach (string a in System.Enum.GetNames(typeof(PlayerAnimator.PlayerAnimation)))
                {
                    if (animator.GetBool(a)) s.Append(" " + a);
                }
                s.Append(" | inventory");
                foreach (Item item in player.PlayerInventory.AllItems) s.Append(" " + item.ItemName);
                if (player.PlayerInventory.SelectedItem != null) s.Append(" (selected " + player.PlayerInventory.SelectedItem.ItemName + ")");
            }
            s.Append(AudioListener.pause ? "\nplays (muted):" : "\nplays:");
            foreach (AudioSource a in (AudioSource[])Object.FindObjectsOfType(typeof(AudioSource)))
            {
                if (a.isPlaying) s.Append(" " + a.clip.name + "(" + a.volume.ToString("0.00") + ")");
            }
            string glows = "";
            foreach (HighlightObject h in (HighlightObject[])Object.FindObjectsOfType(typeof(HighlightObject)))
            {
                if (h.renderer.material.GetFloat("_Amount") > 0) glows += " " + h.name + "(" + h.renderer.material.GetFloat("_Amount").ToString("0.00") + ")";
            }
            if (glows != "") s.Append("\nglows:" + glows);
            if (GA_Queue.Items.Count > 0)
            {
                s.Append("\nanalytics " + GA_Queue.Items.Count + " queued, last " + GA_Queue.Items.ToArray()[GA_Queue.Items.Count - 1].Type);
                foreach (System.Collections.DictionaryEntry e in GA_Queue.Items.ToArray()[GA_Queue.Items.Count - 1].Parameters) s.Append(" " + e.Key + "=" + e.Value);
            }
            s.Append("\nshows:");
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.activeInHierarchy && go.GetComponent<GameAnalyticsGUI>() != null) s.Append(" " + go.name + "(form)");
                Renderer r = go.renderer;
                Camera camera = CameraFor(go.layer);
                if (!go.activeInHierarchy || r == null || !r.enabled || camera == null) continue;
                Vector3 p = camera.WorldToScreenPoint(go.transform.position);
                if (p.z <= 0 || p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height) continue;
                s.Append(" " + go.name);
                if (r.sharedMaterial != null && r.sharedMaterial.color.a < 1) s.Append("(alpha " + r.sharedMaterial.color.a.ToString("0.00") + ")");
                TextMesh text = go.GetComponent<TextMesh>();
                SpriteRenderer sprite = r as SpriteRenderer;
                if (text != null) s.Append("\"" + text.text.Trim().Replace("\n", " / ") + "\"");
                else if (sprite != null && sprite.sprite != null)
                {
                    s.Append("[" + (string.IsNullOrEmpty(sprite.sprite.name) && sprite.sprite.texture != null ? sprite.sprite.texture.name : sprite.sprite.name) + "]");
                }
                GUIIconItem icon = go.GetComponent<GUIIconItem>();
                if (icon != null && icon.ReferencedItem != null) s.Append("{" + icon.ReferencedItem.ItemName + (icon.IsStatic ? " static" : "") + "}");
            }
            return s.ToString();
        }
    }
}
