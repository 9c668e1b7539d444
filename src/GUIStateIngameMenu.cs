/*
 * Serves as the in-game menu state of the GUI manager's state machine. Start initializes the
 * notebook, matches the language and volume button sprites to the settings stored in
 * InformationManager, then hides the menu. Enter stops the player, pauses the game and blocks
 * world touches. Exit undoes the pause and the touch block. OnButtonTapped picks its action by the
 * tapped button's GameObject name: resume, quit, switch language or switch sound. Each setting is
 * shown as a pair of buttons, and the selected one gets its "on" sprite while the other gets its
 * "off" sprite.
 */
using UnityEngine;

/// <summary>
/// The GUIState for the ingame menu.
/// </summary>
public class GUIStateIngameMenu : GUIState {
	/// <summary>
	/// Start initializes it. On resume, its four picture flags decide whether the end-game action
	/// fires, and its exclamation mark is hidden.
	/// </summary>
	public Notebook notebook;
	/// <summary>
	/// Start and the language taps swap the sprites on this button and EnglishButton so the
	/// selected language shows its "on" sprite.
	/// </summary>
	public GUIButton DanishButton;
	public GUIButton EnglishButton;
	public GUIButton VolumnButtonOn;
	public GUIButton VolumnButtonOff;
	public Sprite DKoff;
	public Sprite ENoff;
	public Sprite DKon;
	public Sprite ENon;
	/// <summary>
	/// In these names the first word is the button and the second is whether that button is
	/// highlighted. For example, VolumnOnOn goes on the on-button while sound is on.
	/// </summary>
	public Sprite VolumnOnOff;
	public Sprite VolumnOffOff;
	public Sprite VolumnOnOn;
	public Sprite VolumnOffOn;

    /// <summary>
    /// The player is stopped on Enter and passed to the end-game action under the key "player".
    /// </summary>
    [SerializeField] private Player player;

    // This action is invoked once at the end of the game.
    // When you have opened all four memories, go out of the house and
    // through the dialogue with the mother of your sister.
    [SerializeField] private Action afterAllFourPicturesInAction;


    void Start() {
        notebook.Initialize();

        // Only Danish and English are handled here, so any other language leaves the sprites as
        // they are set in the scene.
        if (Singleton<InformationManager>.Instance.Language == TextManager.Languages.Danish) {
            SpriteRenderer danishRenderer = DanishButton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            SpriteRenderer englishRenderer = EnglishButton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            danishRenderer.sprite = DKon;
            englishRenderer.sprite = ENoff;
        }
        else if (Singleton<InformationManager>.Instance.Language == TextManager.Languages.English) {
            SpriteRenderer danishRenderer = DanishButton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            SpriteRenderer englishRenderer = EnglishButton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            danishRenderer.sprite = DKoff;
            englishRenderer.sprite = ENon;
        }

        if (Singleton<InformationManager>.Instance.SoundOn) {
            SpriteRenderer volumeOnRenderer = VolumnButtonOn.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            SpriteRenderer volumeOffRenderer = VolumnButtonOff.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            volumeOnRenderer.sprite = VolumnOnOn;
            volumeOffRenderer.sprite = VolumnOffOff;
        }
        else if (!Singleton<InformationManager>.Instance.SoundOn) {
            SpriteRenderer volumeOnRenderer = VolumnButtonOn.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            SpriteRenderer volumeOffRenderer = VolumnButtonOff.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            volumeOnRenderer.sprite = VolumnOnOff;
            volumeOffRenderer.sprite = VolumnOffOn;
        }
	    // The menu is hidden after setup so it starts closed. GUIState.Enter makes it visible
	    // again.
	    gameObject.SetActive(false);
	}

    /// <summary>
    /// Opening the menu freezes play. Movement, the pause and world touches are all blocked until
    /// Exit releases the pause and touches.
    /// </summary>
    public override void Enter(GUIManager owner) {
		base.Enter(owner);
        
        // player should not be able to move
        player.stopMovement();
        // game should come to a halt and not keep playing
        Singleton<PauseManager>.Instance.Pause(true);
        // you should not be able to touch the world and things like watermelons
        Singleton<InputManager>.Instance.onWorldTouchEnabled = false;

        Singleton<SoundManager>.Instance.PlayClip("notebook_open", SoundGroup.GROUP.Other);

        gameObject.SetActive(true);
	}

	public override void Exit(GUIManager owner) {
		base.Exit(owner);
        // resuming game
        Singleton<PauseManager>.Instance.Pause(false);
        // giving back the ability to touch the world and watermelons
        Singleton<InputManager>.Instance.onWorldTouchEnabled = true;
        gameObject.SetActive(false);
	}


	public override void OnButtonTapped(GUIButton button) {
		// Matching is done on GameObject names, so renaming a button in the scene silently
		// disables its branch. Both "Resume" and "ResumeButton" resume the game.
		if (button.name == "Resume" || button.name == "ResumeButton") {
		    // if you resume, exclamation disappears and you should talk to the mother again
            if (notebook.picture1 && notebook.picture2 && notebook.picture3 && notebook.picture4) {
                // The action receives the player and this menu's GameObject under the keys
                // "player" and "gameobject".
                Action.ActionData data = new Action.ActionData();
                data.Add("player", player);
                data.Add("gameobject", gameObject);
                afterAllFourPicturesInAction.Triggered(data);
            }
		    // The mark is hidden on every resume, whether or not all four pictures are in.
		    notebook.ExclamationMark.Show(false);
            owner.FSM.ChangeState(owner.StateGUIPlaying);
            Singleton<SoundManager>.Instance.PlayClip("notebook_open", SoundGroup.GROUP.Other);
        }
		else if (button.name == "Quit") {
            Singleton<SoundManager>.Instance.PlayClip("menu_gui", SoundGroup.GROUP.Other);
            // Application.Quit has no effect when running inside the Unity editor.
            Application.Quit();
		}
		else if(button.name == "DanishButton") {
            Singleton<SoundManager>.Instance.PlayClip("menu_gui", SoundGroup.GROUP.Other);
            // The new language is stored in InformationManager, which Start reads the next time it
            // runs.
            Singleton<InformationManager>.Instance.Language = TextManager.Languages.Danish;
            SpriteRenderer danishRenderer = DanishButton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            SpriteRenderer englishRenderer = EnglishButton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            danishRenderer.sprite = DKon;
            englishRenderer.sprite = ENoff;
        }
        else if (button.name == "EnglishButton") {
            Singleton<SoundManager>.Instance.PlayClip("menu_gui", SoundGroup.GROUP.Other);
            Singleton<InformationManager>.Instance.Language = TextManager.Languages.English;
            SpriteRenderer danishRenderer = DanishButton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            SpriteRenderer englishRenderer = EnglishButton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            danishRenderer.sprite = DKoff;
            englishRenderer.sprite = ENon;
        }
        else if (button.name == "VolumnButtonOn") {
            SpriteRenderer volumeOnRenderer = VolumnButtonOn.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            SpriteRenderer volumeOffRenderer = VolumnButtonOff.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            // The sound flag is written both to InformationManager, which Start reads, and to
            // SoundManager, so the two stay in step.
            Singleton<InformationManager>.Instance.SoundOn = true;
            volumeOnRenderer.sprite = VolumnOnOn;
            volumeOffRenderer.sprite = VolumnOffOff;
            SoundManager.Instance.IsSoundOn = true;
        }
        else if (button.name == "VolumnButtonOff") {
            SpriteRenderer volumeOnRenderer = VolumnButtonOn.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            SpriteRenderer volumeOffRenderer = VolumnButtonOff.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            Singleton<InformationManager>.Instance.SoundOn = false;
            volumeOnRenderer.sprite = VolumnOnOff;
            volumeOffRenderer.sprite = VolumnOffOn;
            SoundManager.Instance.IsSoundOn = false;
        }
    }

}
