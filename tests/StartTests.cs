/*
 * Drives the start menu through taps and timed waits, checking which objects exist, which sprite
 * each button shows, the stored preferences and the scene switches. Each test calls game.Start
 * with no arguments to load main_menu. SpriteOf reads the sprite a named object shows, which lets
 * pressed and active button states be checked. The settings test calls game.Start a second time to
 * show that the sound and language choices survive a reload through PlayerPrefs.
 */
using Example;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>
    /// The cast to SpriteRenderer means this works only for sprite-drawn objects; the result is the
    /// sprite asset's name.
    /// </summary>
    static string SpriteOf(string name)
    {
        return ((SpriteRenderer)Session.Find(name).renderer).sprite.name;
    }

    [Fact]
    public void StartLoadsTheMenuScene()
    {
        game.Start();
        Assert.StartsWith("scene main_menu", game.Look());
        Assert.NotNull(Session.Find("StartButton"));
        // The settings panel and loading screen are not created until their buttons are pressed.
        Assert.Null(Session.Find("Settings"));
        Assert.Null(Session.Find("LoadingScreen"));
    }

    [Fact]
    public void SettingsSwitchSoundAndLanguageAndKeepThemOverARestart()
    {
        game.Start();
        game.Tap("SettingsButton");
        Assert.Equal("btn_settings_pressed", SpriteOf("SettingsButton"));
        game.Wait(0.2f);
        Assert.Null(Session.Find("StartButton"));
        game.Tap("SoundOff");
        game.Tap("Danish");
        Assert.False(SoundManager.Instance.IsSoundOn);
        // The default of 1 passed to GetInt means a 0 can only come from a stored value, so
        // SoundOff wrote the preference.
        Assert.Equal(0, PlayerPrefs.GetInt("sfx", 1));
        Assert.Equal("sound_off_active", SpriteOf("SoundOff"));
        Assert.Equal("Indstillinger", Session.Find("SettingsTitle").GetComponent<TextMesh>().text);
        game.Tap("BackButton");
        game.Wait(0.2f);
        Assert.Equal("Afslut", Session.Find("QuitButtonLabel").GetComponent<TextMesh>().text);

        game.Start();
        Assert.Equal("Sagen", Session.Find("Title").GetComponent<TextMesh>().text);
        game.Tap("SettingsButton");
        game.Wait(0.2f);
        Assert.Equal("sound_off_active", SpriteOf("SoundOff"));
        Assert.Equal("flag_dk_active", SpriteOf("Danish"));
        Assert.False(SoundManager.Instance.IsSoundOn);
    }

    [Fact]
    public void SettingsTappedAgainOrSwitchedBackKeepOneChoice()
    {
        game.Start();
        game.Tap("SettingsButton");
        game.Wait(0.2f);
        // The language already chosen: nothing changes.
        game.Tap("English");
        Assert.Equal(TextManager.Languages.English, InformationManager.Instance.Language);
        Assert.Equal("Settings", Session.Find("SettingsTitle").GetComponent<TextMesh>().text);
        game.Tap("SoundOff");
        game.Tap("SoundOn");
        Assert.True(SoundManager.Instance.IsSoundOn);
        // Here the default is 0, so reading 1 proves that SoundOn stored the value rather than the
        // key being absent.
        Assert.Equal(1, PlayerPrefs.GetInt("sfx", 0));
        Assert.Equal("sound_on_active", SpriteOf("SoundOn"));
        Assert.Equal("sound_off", SpriteOf("SoundOff"));
    }

    [Fact]
    public void StartButtonShowsTheLoadingScreenThenActivatesTheGame()
    {
        game.Start();
        game.Tap("StartButton");
        Assert.NotNull(Session.Find("LoadingScreen"));
        Assert.Equal("btn_start_pressed", SpriteOf("StartButton"));
        // The two waits bound the switch: the scene is still main_menu after 1.7 s and is
        // main_beta after 2.1 s.
        game.Wait(1.7f);
        Assert.Equal("main_menu", EngineHost.CurrentScene);
        game.Wait(0.4f);
        Assert.Equal("main_beta", EngineHost.CurrentScene);
        Assert.NotNull(Object.FindObjectOfType(typeof(GUIManager)));
    }

    [Fact]
    public void QuitButtonBlinksThenQuits()
    {
        game.Start();
        game.Tap("QuitButton");
        Assert.Equal("btn_quit_pressed", SpriteOf("QuitButton"));
        // Quitting waits for the pressed sprite's 0.2 s blink, so nothing is requested at the tap
        // itself.
        Assert.False(EngineHost.QuitRequested);
        game.Wait(0.2f);
        Assert.Equal("btn_quit", SpriteOf("QuitButton"));
        Assert.True(EngineHost.QuitRequested);
    }
}
