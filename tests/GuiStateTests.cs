/*
 * Plays the game's GUI state machine through a test session. Each test starts the session in a
 * scene, optionally in a named state, and then advances time with Wait, taps named objects,
 * presses keys or pauses the app. It then asserts on what follows, using four helpers that read
 * the current state's name, the alpha of an object's material colour, a non-public pause flag on
 * the player's PlayerMovement, and a TextMesh's text. Several tests call Start again partway
 * through to check a second case, and some also require that nothing in the log contains "Error:".
 */
using System;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

public class GuiStateTests : GameTest
{
    static string State()
    {
        return GUIManager.Instance.FSM.CurrentState.name;
    }

    static float Alpha(string name)
    {
        // Reading material rather than sharedMaterial runs Renderer.Own, which gives the renderer
        // its own copy if it still shares one, so this read can itself detach the renderer from a
        // shared material; the alpha comes from that copy's _Color.
        return Session.Find(name).renderer.material.color.a;
    }

    static bool Paused()
    {
        PlayerMovement movement = Session.Find("Player").GetComponent<PlayerMovement>();
        // The field is looked up on IPausable rather than on PlayerMovement, because GetField with
        // these flags does not return non-public fields of base types. If the field is renamed,
        // GetField gives null and this line throws.
        return (bool)typeof(IPausable).GetField("isPaused", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(movement);
    }

    static string Text(string name)
    {
        return Session.Find(name).GetComponent<TextMesh>().text;
    }

    // J5
    [Fact]
    public void LogoFramesFadeInTurnThenTheBackgroundFadesAndItHides()
    {
        game.Start("main_beta");
        game.Wait(0.4f);
        // At 0.4 s the first logo frame is part-way through its fade-in, while the second has not
        // started.
        Assert.InRange(Alpha("Logo1"), 0.1f, 0.9f);
        Assert.Equal(0f, Alpha("Logo2"));
        // At 3.6 s in total, both frames must have an alpha between 0.1 and 0.9, so a frame that
        // is fully shown or fully hidden fails.
        game.Wait(3.2f);
        Assert.InRange(Alpha("Logo1"), 0.1f, 0.9f);
        Assert.InRange(Alpha("Logo2"), 0.1f, 0.9f);
        // A tap once the last frame has played, while it fades, has nothing left to cut short.
        game.Wait(3f);
        Session.Find("LogoIntro").GetComponent<GUIStateLogoIntro>().OnButtonTapped();
        // At 7.3 s both frames are at zero while the background is still fading; by 7.8 s the
        // LogoIntro object is gone.
        game.Wait(0.7f);
        Assert.Equal(0f, Alpha("Logo1"));
        Assert.Equal(0f, Alpha("Logo2"));
        Assert.InRange(Alpha("LogoBackground"), 0.1f, 0.9f);
        game.Wait(0.5f);
        Assert.Null(Session.Find("LogoIntro"));
        Assert.DoesNotContain("Error:", log.ToString());
    }

    [Fact]
    public void LogoIsCutShortByATapAndSkippedWhenTheGameLoadsLate()
    {
        game.Start("main_beta");
        game.Wait(1);
        // When the tap comes 1 s in, the logo intro is gone at once with no further Wait, and the
        // story intro is already showing its first frame.
        game.Tap("InterruptLogoIntro");
        Assert.Null(Session.Find("LogoIntro"));
        Assert.Equal("Intro", State());
        Assert.NotNull(Session.Find("IntroFrame1"));

        // Start is called here without a scene name. main_beta is asserted only after StartButton
        // is tapped 4 s in and another 2.1 s have passed, and by then no LogoIntro exists.
        game.Start();
        game.Wait(4);
        game.Tap("StartButton");
        game.Wait(2.1f);
        Assert.Equal("main_beta", EngineHost.CurrentScene);
        Assert.Null(Session.Find("LogoIntro"));
    }

    // J6
    [Fact]
    public void StoryIntroPlaysWithItsVoiceThenTheLevelStartsInTheInitialRoom()
    {
        game.Start("main_beta");
        // Started straight in main_beta, the session is at once in Intro: the voice clip is
        // logged, all input is off, no Level exists yet and the GUI camera's orthographic size is
        // 94.
        Assert.Equal("Intro", State());
        Assert.Contains("SM::PlayClip: intro_voice", log.ToString());
        Assert.False(InputManager.Instance.onAllInputEnabled);
        Assert.Null(Session.Find("Level"));
        Assert.Equal(94, CameraManager.Instance.GUICamera.orthographicSize);
        game.Wait(3.6f);
        Assert.InRange(Alpha("IntroFrame2"), 0.1f, 0.9f);
        game.Wait(4.5f);
        // After 8.1 s in all, the intro has handed over to Playing: input is back on, the GUI
        // camera size is 100 and the level's current room is "1. RoomInside".
        Assert.Equal("Playing", State());
        Assert.True(InputManager.Instance.onAllInputEnabled);
        Assert.Equal(100, CameraManager.Instance.GUICamera.orthographicSize);
        Assert.Equal("1. RoomInside", ((Level)UnityEngine.Object.FindObjectOfType(typeof(Level))).CurrentRoom.name);
        Assert.NotNull(Session.Find("Player"));
        Assert.DoesNotContain("Error:", log.ToString());
    }

    [Fact]
    public void StoryIntroIsCutShortByATapEvenDuringOrAfterItsLastFrame()
    {
        game.Start("main_beta");
        game.Tap("InterruptLogoIntro");
        game.Tap("InterruptIntro");
        game.Wait(1.6f);
        Assert.Equal("Playing", State());

        // During the last frame, then while it fades out: the intro still ends in Playing.
        game.Start("main_beta");
        game.Wait(3.5f);
        game.Tap("InterruptLogoIntro");
        game.Tap("InterruptIntro");
        game.Wait(0.9f);
        game.Tap("InterruptIntro");
        game.Wait(1.5f);
        Assert.Equal("Playing", State());
        Assert.DoesNotContain("Error:", log.ToString());
    }

    // J7
    [Fact]
    public void MainMenuPlaysAndOpensOptionsWhichPauseAndGoBack()
    {
        game.Start("main_beta", "MainMenu");
        game.Tap("Options");
        Assert.Equal("Options", State());
        // Opening Options pauses the player's movement, and Back to MainMenu lifts the pause
        // again.
        Assert.True(Paused());
        game.Tap("Back");
        Assert.Equal("MainMenu", State());
        Assert.False(Paused());
        game.Tap("Play");
        Assert.Equal("Playing", State());
        Assert.NotNull(((Level)UnityEngine.Object.FindObjectOfType(typeof(Level))).CurrentRoom);
        Assert.NotNull(Session.Find("Menu"));
    }

    [Fact]
    public void MainMenuQuitQuits()
    {
        game.Start("main_beta", "MainMenu");
        game.Tap("Quit");
        Assert.True(EngineHost.QuitRequested);
    }

    // J8
    [Fact]
    public void CreditsBackReturnsToTheStateBefore()
    {
        game.Start("main_beta", "Playing");
        game.State("Credits");
        Assert.NotNull(Session.Find("CreditsTitle"));
        // game.State jumps straight to Credits, not by a tap; Back then returns to Playing, the
        // state it was in before.
        game.Tap("Back");
        Assert.Equal("Playing", State());

        // Started in Credits there is no state before: Back stays.
        game.Start("main_beta", "Credits");
        game.Tap("Back");
        Assert.Equal("Credits", State());
    }

    // J9
    [Fact]
    public void MenuButtonStopsThePlayerAndPausesUntilResume()
    {
        game.Start("main_beta", "Playing");
        game.Tap("SpotInside");
        // SpotInside sets the player walking, and Menu is tapped 0.2 s later. The position read
        // just after the tap must hold over the following 1 s Wait, which checks that the movement
        // has stopped and not only the animator's Walk flag.
        game.Wait(0.2f);
        game.Tap("Menu");
        Vector3 at = Session.Find("Player").transform.position;
        Assert.Equal("IngameMenu", State());
        Assert.False(Session.Find("Player").GetComponent<Animator>().GetBool("Walk"));
        Assert.True(Paused());
        Assert.False(InputManager.Instance.onWorldTouchEnabled);
        Assert.NotNull(Session.Find("Notebook"));
        game.Wait(1);
        Assert.Equal(at, Session.Find("Player").transform.position);
        game.Tap("Resume");
        Assert.Equal("Playing", State());
        Assert.False(Paused());
        Assert.True(InputManager.Instance.onWorldTouchEnabled);
    }

    [Fact]
    public void BackKeyAndAppPauseOpenTheMenuOnlyWhilePlaying()
    {
        game.Start("main_beta", "Playing");
        game.Key(KeyCode.Escape);
        Assert.Equal("IngameMenu", State());
        // A second Escape inside the menu does not close it; only Resume does, after which an app
        // pause opens the menu again.
        game.Key(KeyCode.Escape);
        Assert.Equal("IngameMenu", State());
        game.Tap("Resume");
        game.Pause();
        Assert.Equal("IngameMenu", State());

        game.Start("main_beta", "MainMenu");
        // In MainMenu, neither Escape nor an app pause leaves that state.
        game.Key(KeyCode.Escape);
        game.Pause();
        Assert.Equal("MainMenu", State());
    }

    [Fact]
    public void MenuSettingsSwitchLanguageAndVolumeAndQuitQuits()
    {
        game.Start("main_beta", "Playing");
        game.Tap("Menu");
        game.Tap("BookmarkSettings");
        game.Tap("DanishButton");
        Assert.Equal(TextManager.Languages.Danish, InformationManager.Instance.Language);
        Assert.Equal("Indstillinger", Text("SettingsText"));
        Assert.Equal("dk_on", ((SpriteRenderer)Session.Find("DanishButton").renderer).sprite.name);
        game.Tap("EnglishButton");
        Assert.Equal("Settings", Text("SettingsText"));
        game.Tap("VolumnButtonOff");
        Assert.False(SoundManager.Instance.IsSoundOn);
        // GetInt would return its default of 1 if nothing were stored, so reading 0 shows that the
        // off setting was written to PlayerPrefs.
        Assert.Equal(0, PlayerPrefs.GetInt("sfx", 1));
        Assert.Equal("volume_off_on", ((SpriteRenderer)Session.Find("VolumnButtonOff").renderer).sprite.name);
        game.Tap("VolumnButtonOn");
        Assert.True(SoundManager.Instance.IsSoundOn);
        game.Tap("Quit");
        Assert.True(EngineHost.QuitRequested);
    }

    // J10 (and J9's action after all four pictures)
    [Fact]
    public void FinalEventAfterAllFourPicturesEntersTheOutro()
    {
        game.Start("main_beta", "Playing");
        // Each of the four Album taps leads to IngameMenu within 3 s, and the Turtle's dialogue is
        // checked to stand at Turtle_Dialogue_3 only after all four.
        for (int i = 0; i < 4; i++)
        {
            game.Tap("Album");
            game.Wait(3);
            Assert.Equal("IngameMenu", State());
            game.Tap("Resume");
        }
        Assert.Equal(DialogueTree.Dialogue.Turtle_Dialogue_3, Session.Find("Turtle").GetComponent<NPC>().currentDialogue);
        game.Tap("Turtle");
        game.Wait(2);
        // This tap sequence through the Turtle's dialogue, with the first option chosen, ends in
        // the Outro state 0.2 s later, with all input off.
        game.Tap("BubbleTalk");
        game.Tap("Main Dialogue");
        game.Tap("Option1");
        game.Tap("Main Dialogue");
        game.Wait(0.2f);
        Assert.Equal("Outro", State());
        Assert.NotNull(Session.Find("OutroText"));
        Assert.False(InputManager.Instance.onAllInputEnabled);
        // Escape, which opens the menu while Playing, leaves the Outro state as it is.
        game.Key(KeyCode.Escape);
        Assert.Equal("Outro", State());
        Assert.DoesNotContain("Error:", log.ToString());
    }
}
