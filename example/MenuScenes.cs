/*
 * Builds three small scenes in code: a bootstrap scene with one LoadInitial object, the main menu,
 * and the credits. MainMenu and Credits each call Managers first, then MenuCamera, and then lay
 * out pictures and text labels. Button pairs a picture with an optional label. In the main menu,
 * the FoxMenu buttons and the Settings panel are linked by two SwitchStateButton components, each
 * naming both controllers. Those components are therefore added last, once FoxMenuController and
 * SettingsMenuController both exist.
 */
using UnityEngine;
using static Example.B;

namespace Example
{
    /// <summary>
    /// The small scenes: `initial` (LoadInitial), `main_menu` (start, quit, settings, loading
    /// screen) and `credits` (CreditsRoll).
    /// </summary>
    static class MenuScenes
    {
        public static void Initial()
        {
            Add<LoadInitial>(new GameObject("LoadInitial"));
        }

        /// <summary>
        /// The managers every scene with sound and texts has.
        /// </summary>
        public static void Managers()
        {
            GameObject m = new GameObject("Managers");
            Add<InformationManager>(m);
            Add<TextManager>(m);
            // SoundManager gets its own object, apart from the shared Managers object, along with
            // the names of the clips for GUI buttons and interactible taps.
            Add<SoundManager>(new GameObject("SoundManager"), "guiButtonClipName", "menu_gui", "interactibleTapClipName", "interactible_tap");
        }

        /// <summary>
        /// The camera sits at z -20, with an AudioListener on the same object. An orthographic size
        /// of 10 (MainMenu) spans 20 units vertically, and 100 (Credits) spans 200.
        /// </summary>
        static Camera MenuCamera(float size)
        {
            GameObject go = Obj("Main Camera", null, 0, 0, -20);
            go.tag = "MainCamera";
            go.AddComponent<AudioListener>();
            Camera c = go.AddComponent<Camera>();
            c.orthographic = true;
            c.orthographicSize = size;
            return c;
        }

        static GameObject Button(string name, GameObject parent, float x, float y, string sprite, string textId)
        {
            GameObject b = Pic(name, parent, new Vector3(x, y, 0), sprite, 6, 1.5f);
            // The label sits at z one lower than the picture, nearer the camera at -20. A null
            // textId leaves the button without a label.
            if (textId != null) Label(name + "Label", b, new Vector3(x, y, -1), textId);
            return b;
        }

        public static void MainMenu()
        {
            Managers();
            MenuCamera(10);
            Add<LogoScript>(Pic("Logo", null, new Vector3(0, 7, 0), "logo"));
            Label("Title", null, new Vector3(0, 4, 0), "menu_title");

            // The loading screen sits at z -5, nearer the camera than the menu at 0, and
            // FoxMenuController is handed it as its loading screen.
            GameObject loading = Pic("LoadingScreen", null, new Vector3(0, 0, -5), "loading_screen");
            Label("LoadingText", loading, new Vector3(0, -6, -6), "menu_loading");

            GameObject fox = Obj("FoxMenu", null, 0, 0, 0);
            FoxMenuController menu = Add<FoxMenuController>(fox, "loadingScreen", loading);
            Add<StartButton>(Button("StartButton", fox, 0, 1, "btn_start", "menu_start"),
                "defaultButton", S("btn_start"), "pressedButton", S("btn_start_pressed"));
            // This button is kept in a variable because its SwitchStateButton can only be added
            // once the settings panel's controller exists.
            GameObject settingsButton = Button("SettingsButton", fox, 0, -1.5f, "btn_settings", "menu_settings");
            Add<QuitButton>(Button("QuitButton", fox, 0, -4, "btn_quit", "menu_quit"), "onTouchSprite", S("btn_quit_pressed"));

            GameObject settings = Obj("Settings", null, 0, 0, 0);
            Label("SettingsTitle", settings, new Vector3(0, 2, -1), "menu_settings");
            GameObject sound = Obj("SoundToggle", settings, 0, 0, 0);
            Label("SoundLabel", sound, new Vector3(-7, 0, -1), "menu_sound");
            Add<ToggleButton>(Pic("SoundOn", sound, new Vector3(-2, 0, 0), "sound_on", 3, 1.5f),
                "type", ToggleButtonController.ToggleButtonType.On, "ActivatedSprite", S("sound_on_active"), "notActivatedSprite", S("sound_on"));
            Add<ToggleButton>(Pic("SoundOff", sound, new Vector3(2, 0, 0), "sound_off", 3, 1.5f),
                "type", ToggleButtonController.ToggleButtonType.Off, "ActivatedSprite", S("sound_off_active"), "notActivatedSprite", S("sound_off"));
            GameObject language = Obj("LanguageButtons", settings, 0, -2.5f, 0);
            Label("LanguageLabel", language, new Vector3(-7, -2.5f, -1), "menu_language");
            Add<LanguageButton>(Pic("English", language, new Vector3(-2, -2.5f, 0), "flag_en", 3, 1.5f),
                "type", TextManager.Languages.English, "ActivatedSprite", S("flag_en_active"), "notActivatedSprite", S("flag_en"));
            Add<LanguageButton>(Pic("Danish", language, new Vector3(2, -2.5f, 0), "flag_dk", 3, 1.5f),
                "type", TextManager.Languages.Danish, "ActivatedSprite", S("flag_dk_active"), "notActivatedSprite", S("flag_dk"));
            // Each controller is added to a group object holding its two buttons: the sound on/off
            // toggles and the English/Danish flags.
            SettingsMenuController panel = Add<SettingsMenuController>(settings,
                "musicbuttons", Add<ToggleButtonController>(sound), "languageButtons", Add<LanguageButtonController>(language));

            // Settings goes from the menu controller to the panel, and the Back button does the
            // reverse.
            Add<SwitchStateButton>(settingsButton, "from", menu, "to", panel, "onTouchSprite", S("btn_settings_pressed"));
            Add<SwitchStateButton>(Button("BackButton", settings, 0, -5, "btn_back", "menu_back"),
                "from", panel, "to", menu, "onTouchSprite", S("btn_back_pressed"));
        }

        public static void Credits()
        {
            Managers();
            MenuCamera(100);
            GameObject roll = Pic("Credits", null, new Vector3(0, -90, 0), "outro");
            Add<CreditsRoll>(roll, "outro", S("outro"));
            // Lines are spaced 60 units apart below the picture at y -90: i=1 gives y -150, i=2
            // gives -210, and i=3 gives -270, with text ids credits_1 to credits_3.
            for (int i = 1; i <= 3; i++) Label("CreditsLine" + i, roll, new Vector3(0, -90 - 60 * i, -1), "credits_" + i);
        }
    }
}
