using System.Collections.Generic;
using UnityEngine;
using static Example.B;

namespace Example
{
    /// <summary>
    /// `main_beta`: the managers and the GUI. The GUI camera looks along +z from (-400, 0, -50),
    /// orthographic, 100 units half-height; Page and MulderArm use fixed world x near -500 and
    /// -250, so the GUI sits there, far from the world (x 0 to 70).
    /// </summary>
    static partial class MainBeta
    {
        /// <summary>
        /// The GUI state the scene starts in (GUIManager.initialState): the game's is Intro.
        /// </summary>
        public static string InitialState = "Intro";

        const float GX = -400;

        static Vector3 G(float x, float y, float z = 0)
        {
            return new Vector3(GX + x, y, z);
        }

        static GameObject Button(string name, GameObject parent, float x, float y, string sprite, float w = 30, float h = 14)
        {
            GameObject b = Pic(name, parent, G(x, y, -1), sprite, w, h);
            Add<GUIButton>(b);
            return b;
        }

        static List<GameObject> top = new List<GameObject>();

        /// <summary>
        /// A child of the GUI camera. The camera is made after them (see Gui).
        /// </summary>
        static GameObject Top(string name, float z = 0)
        {
            GameObject go = Obj(name, null, GX, 0, z);
            top.Add(go);
            return go;
        }

        static T State<T>(string name) where T : Component
        {
            return Add<T>(Top(name));
        }

        public static void Build()
        {
            GameObject managers = new GameObject("Managers");
            Add<InformationManager>(managers);
            Add<TextManager>(managers);
            Add<InputManager>(managers);
            Add<CameraManager>(managers);
            Add<PauseManager>(managers);
            Add<AndroidManager>(managers);
            Add<GameAnalyticsManager>(managers);
            Add<ObjectPool>(Obj("ObjectPool", null, 0, -50, 0));
            GameObject sounds = new GameObject("SoundManager");
            Add<SoundManager>(sounds, "guiButtonClipName", "menu_gui", "interactibleTapClipName", "interactible_tap");
            for (int i = 1; i <= 2; i++)
            {
                Add<BasicSound>(Obj("FailSound" + i, sounds, 0, 0, 0), "audioClipName", "fail_use_" + i,
                    "soundGroups", L(SoundGroup.GROUP.FailUseItem));
            }
            Add<GameAnalyticsGUI>(new GameObject("GameAnalyticsGUI"), "isActive", true);

            Gui(World());
        }

        /// <summary>
        /// The GUI camera with GUIManager, its states and their buttons.
        /// </summary>
        static void Gui(WorldParts w)
        {
            top.Clear();

            GUIStateLogoIntro logo = Add<GUIStateLogoIntro>(Top("LogoIntro", -10));
            Set(logo, "frames", L(Frame("Logo1", logo.gameObject, -12), Frame("Logo2", logo.gameObject, -12)));
            Set(logo, "backgroundPicture", Pic("LogoBackground", logo.gameObject, G(0, 0, -11), "logo_background").renderer);
            Box(Add<InterruptLogoIntro>(Obj("InterruptLogoIntro", logo.gameObject, GX, 0, -13)).gameObject, 360, 200, 1);

            GUIStateIntro intro = State<GUIStateIntro>("Intro");
            Set(intro, "frames", L(Frame("IntroFrame1", intro.gameObject, 9), Frame("IntroFrame2", intro.gameObject, 9)));
            Set(intro, "backgroundPicture", Pic("IntroBackground", intro.gameObject, G(0, 0, 10), "intro_background").renderer);
            Set(intro, "audioClipName", "intro_voice");
            Box(Add<InterruptIntro>(Obj("InterruptIntro", intro.gameObject, GX, 0, 8)).gameObject, 360, 200, 1);

            GUIStateMainMenu mainMenu = State<GUIStateMainMenu>("MainMenu");
            Button("Play", mainMenu.gameObject, 0, 30, "btn_play");
            Button("Options", mainMenu.gameObject, 0, 0, "btn_options");
            Button("Quit", mainMenu.gameObject, 0, -30, "btn_quit");

            GUIStateOptions options = State<GUIStateOptions>("Options");
            Label("OptionsTitle", options.gameObject, G(0, 60), "options_title");
            Button("Back", options.gameObject, 0, -60, "btn_back");

            GUIStateCredits credits = State<GUIStateCredits>("Credits");
            Label("CreditsTitle", credits.gameObject, G(0, 60), "credits_title");
            Button("Back", credits.gameObject, 0, -60, "btn_back");

            GUIStateOutro outro = State<GUIStateOutro>("Outro");
            Label("OutroText", outro.gameObject, G(0, 0), "outro_text");

            GUIStatePlaying playing = State<GUIStatePlaying>("Playing");
            Set(playing, "textMesh", Label("TextBox", playing.gameObject, G(0, 70), null));
            Button("Menu", playing.gameObject, 150, 80, "btn_menu");
            ShowExclamationMark mark = Add<ShowExclamationMark>(Obj("ExclamationMark", playing.gameObject, GX + 165, 90, -2),
                "ExclamationMark", Pic("Exclamation", playing.gameObject, G(165, 90, -2), "exclamation"));
            ExtendableTrenchcoat coat = Coat(playing.gameObject, w);

            DialogueTree tree = Dialogue(w);
            Notebook notebook = IngameMenu(w, mark);
            Set(mark, "notebook", notebook);

            GameObject bubbles = Top("BubbleOptions", 1);
            BubbleOptions bubbleOptions = Add<BubbleOptions>(bubbles, "buttons", L(
                Bubble("BubbleTalk", bubbles, BubbleOptions.BubbleChoice.TALK),
                Bubble("BubblePick", bubbles, BubbleOptions.BubbleChoice.PICK),
                Bubble("BubbleExamine", bubbles, BubbleOptions.BubbleChoice.EXAMINE)));

            GameObject fade = Top("Fade", -30);
            Spr(fade, "fade");
            fade.transform.localScale = new Vector3(360, 200, 1);
            FadeInOutGUI fadeGui = Add<FadeInOutGUI>(fade);

            // Started in another state (a start option of the host), the scene is as after the
            // intros. The camera with GUIManager is made last: Start runs in the order objects
            // were made, so the states' own Start (which hides them) runs before GUIManager
            // enters the initial state.
            if (InitialState != "Intro")
            {
                logo.gameObject.SetActive(false);
                intro.gameObject.SetActive(false);
            }
            GameObject root = Obj("GUICamera", null, GX, 0, -50);
            root.tag = "GUICamera";
            Camera c = root.AddComponent<Camera>();
            c.orthographic = true;
            c.orthographicSize = 100;
            c.depth = 1;
            GUIState initial = null;
            foreach (GameObject go in top)
            {
                go.transform.parent = root.transform;
                if (go.name == InitialState) initial = go.GetComponent<GUIState>();
            }
            Add<GUIManager>(root, "initialState", initial, "FadeInOutGUI", fadeGui, "BubbleOptions", bubbleOptions, "Notebook", notebook);
            Layer(root, GuiLayer);

            Set(w.Level, "dialogueGUI", tree.GetComponent<DialogueGUI>());
            Set(w.Player, "trenchcoat", coat);
        }

        static FadeablePicture Frame(string name, GameObject parent, float z)
        {
            return Add<FadeablePicture>(Pic(name, parent, G(0, 0, z), name.ToLower()), "fadeSpeed", 1f, "showTime", 2f);
        }

        static BubbleOptionsButton Bubble(string name, GameObject parent, BubbleOptions.BubbleChoice choice)
        {
            return Add<BubbleOptionsButton>(Pic(name, parent, G(0, 0, 1), name.ToLower(), 20, 20), "type", choice);
        }

        /// <summary>
        /// The coat: the arm (ExtendableTrenchcoat, MulderArm) moves right from x -560 as it opens;
        /// its icons sit left of it, 40 apart (icon scale 20 plus pad 20). MulderArm moves
        /// iconWidth * 5 per icon and shows (distance / coat scale 5) / iconWidth icons.
        /// </summary>
        static ExtendableTrenchcoat Coat(GameObject playing, WorldParts w)
        {
            GameObject icon = Pic("IconPrefab", null, G(0, -200), "icon", 1, 1);
            icon.transform.localScale = new Vector3(20, 20, 20);
            Add<GUIIconItem>(icon);
            Layer(EngineHost.Prefab(icon), GuiLayer);

            GameObject stretch = Obj("CoatStretch", playing, GX - 175, -80, 2);
            GameObject body = Pic("CoatBody", stretch, G(-170, -80, 2), "coat");
            body.transform.localScale = new Vector3(5, 10, 1);

            GameObject arm = Pic("Coat", playing, G(-160, -80, 0), "coat_arm", 10, 20);
            Obj("CoatOpen", playing, GX - 80, -80, 0);
            GameObject alert = Pic("InventoryAlert", arm, G(-150, -65, -1), "inventory_alert");
            alert.renderer.enabled = false;
            alert.AddComponent<InventoryAlert>();
            MulderArm mulderArm = Add<MulderArm>(arm, "coat", body, "iconWidth", 8f, "outOfCoatOffset", 0f);
            Add<MulderIcon>(Pic("MulderIcon", playing, G(-160, -50, 0), "mulder_icon", 20, 16), "arm", mulderArm);

            return Add<ExtendableTrenchcoat>(arm,
                "rabbitsPicture", Hidden(Pic("RabbitsPicture", playing, G(0, 0, -5), "rabbits_picture")),
                "suicideNote", Hidden(Pic("SuicideNotePicture", playing, G(0, 0, -5), "suicide_note")),
                "dirtyMag", Hidden(Pic("DirtyMagPicture", playing, G(0, 0, -5), "dirty_mag")),
                "iconPad", 20f, "iconInitialOffset", -30f, "iconPrefab", icon,
                "onMergeSuccessfulActions", Acts(Act(Add<PlayMergeSound>(arm, "clipName", "merge_jar_foam", "item", w.JarFoam))),
                "onMergeFailedActions", Acts(Act(Add<PlayFeedbackSound>(arm, "clipName", "merge_fail"))));
        }

        static GameObject Hidden(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// The dialogue screen: title, main line, four reply buttons, finger print, close button;
        /// the tree's node events and conditions as the scene set them.
        /// </summary>
        static DialogueTree Dialogue(WorldParts w)
        {
            GameObject d = Top("Dialogue");
            Add<GUIStateDialogue>(d);
            DialogueTree tree = Add<DialogueTree>(d);
            DialogueGUI gui = d.GetComponent<DialogueGUI>();
            Set(gui, "dTitle", Label("Title", d, G(0, 80), null));
            Set(gui, "fingerPrint", Pic("FingerPrint", d, G(150, -80), "finger_print").GetComponent<SpriteRenderer>());
            Set(gui, "dialogueTree", tree);
            string[] names = { "Main Dialogue", "Option1", "Option2", "Option3", "Option4" };
            float[] ys = { -60, 40, 15, -10, -35 };
            for (int i = 0; i < 5; i++)
            {
                GameObject b = Obj(names[i], d, GX, ys[i], -1);
                b.AddComponent<TextMesh>();
                Box(b, 300, i == 0 ? 40 : 22, 1);
                Add<DialogueButton>(b, "background", Pic(names[i] + " Background", d, G(0, ys[i], 1), "dialogue_option"),
                    "defaultSprite", S("dialogue_option"), "chosenSprite", S("dialogue_option_chosen"), "greySprite", S("dialogue_option_grey"));
                Set(gui, "dButton" + i, b.GetComponent<DialogueButton>());
            }
            Add<EndDialogue>(Pic("CloseDialogue", d, G(160, 85, -1), "btn_close", 20, 20));

            // Talking to the turtle gives the photo and moves it on to its next conversation; its
            // last reply is offered only after the lamp went off.
            Node(tree, DialogueTree.Dialogue.Turtle_Dialogue_1, 5, "events", new GameEvent[] {
                Add<GiveItem>(w.TurtleEvents, "itemToGive", w.Photo),
                Add<SwitchDialogueSelf>(w.TurtleEvents, "newDialogue", DialogueTree.Dialogue.Turtle_Dialogue_2) });
            Node(tree, DialogueTree.Dialogue.Turtle_Dialogue_1, 4, "conditions", new Condition[] {
                Add<HaveTriggeredEvent>(w.TurtleEvents, "eventThatTriggers", InformationManager.InformationEvent.TurtleClicked) });
            return tree;
        }

        /// <summary>
        /// The in-game menu: the notebook (start page with the four story pictures, a clue page,
        /// settings page with language and volume buttons, tutorial page), four bookmarks,
        /// Resume and Quit.
        /// </summary>
        static Notebook IngameMenu(WorldParts w, ShowExclamationMark mark)
        {
            GUIStateIngameMenu menu = State<GUIStateIngameMenu>("IngameMenu");
            GameObject m = menu.gameObject;
            GameObject nb = Pic("Notebook", m, G(0, 0, 5), "notebook_start", 300, 180);
            Obj("NotebookLeft", nb, GX - 100, -40, 5);
            Obj("NotebookRight", nb, GX + 100, -40, 5);

            GameObject start = Obj("PageStart", nb, GX, 0, 4);
            Label("StartText", start, G(0, 75, 3), "notebook_start");
            List<GameObject> pictures = new List<GameObject>();
            for (int i = 1; i <= 4; i++) pictures.Add(Pic("Picture" + i, start, G(-135 + 60 * i, 20, 3), "story_picture_" + i));
            GameObject clues = Obj("PageClues", nb, GX, 0, 4);
            GameObject settings = Obj("PageSettings", nb, GX, 0, 4);
            Label("SettingsText", settings, G(0, 75, 3), "notebook_settings");
            GameObject danish = Button("DanishButton", settings, -60, 20, "dk_off");
            GameObject english = Button("EnglishButton", settings, -20, 20, "en_on");
            GameObject volumeOn = Button("VolumnButtonOn", settings, 40, 20, "volume_on_on");
            GameObject volumeOff = Button("VolumnButtonOff", settings, 80, 20, "volume_off_off");
            GameObject tutorial = Obj("PageTutorial", nb, GX, 0, 4);
            Label("TutorialText", tutorial, G(0, 0, 3), "tutorial_text");

            Notebook notebook = Add<Notebook>(nb,
                "pageList", L(Add<Page>(start), Add<Page>(clues), Add<Page>(settings), Add<Page>(tutorial)),
                "startPage", start.GetComponent<Page>(), "settingsPage", settings.GetComponent<Page>(),
                "startPageSprite", S("notebook_start"), "normalPageSprite", S("notebook_page"),
                "tutorialPageSprite", S("notebook_tutorial"), "settingsPageSprite", S("notebook_settings"),
                "ExclamationMark", mark, "pictureTextures", pictures);
            string[] marks = { "BookmarkCase", "BookmarkNote", "BookmarkSettings", "BookmarkTutorial" };
            List<Bookmark> bookmarks = new List<Bookmark>();
            for (int i = 0; i < 4; i++)
            {
                bookmarks.Add(Add<Bookmark>(Pic(marks[i], nb, G(160, 60 - 30 * i, 2), marks[i].ToLower(), 20, 25),
                    "bookmarkChoice", (Bookmark.BookmarkChoice)(i + 1), "notebook", notebook));
            }
            Set(notebook, "bookmarkList", bookmarks);

            Button("Resume", m, 130, -85, "btn_resume");
            Button("Quit", m, -130, -85, "btn_quit");
            Set(menu, "notebook", notebook);
            foreach (GameObject b in new[] { danish, english, volumeOn, volumeOff }) Set(menu, b.name, b.GetComponent<GUIButton>());
            string[] sprites = { "DKoff", "dk_off", "ENoff", "en_off", "DKon", "dk_on", "ENon", "en_on",
                "VolumnOnOff", "volume_on_off", "VolumnOffOff", "volume_off_off", "VolumnOnOn", "volume_on_on", "VolumnOffOn", "volume_off_on" };
            for (int i = 0; i < sprites.Length; i += 2) Set(menu, sprites[i], S(sprites[i + 1]));
            Set(menu, "player", w.Player);
            // With all four story pictures found, the turtle has its last conversation.
            Set(menu, "afterAllFourPicturesInAction", Act(Add<FinalCutSceneCondition>(nb),
                Add<SwitchDialogueNPC>(w.TurtleEvents, "npc", w.Turtle, "newDialogue", DialogueTree.Dialogue.Turtle_Dialogue_3)));
            return notebook;
        }
    }
}
