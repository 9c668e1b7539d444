/*
 * Exercises sound, localized texts, NPC behaviour, the ending, analytics queueing and the
 * utilities scene. Most tests start main_beta in Playing and drive it with taps, drags and
 * frame-by-frame loops, reading clip volumes, animator flags, positions and the log. Volume
 * returns the volume of a playing AudioSource by clip name, or -1 when none plays, so -1 stands
 * for silence. Any searches all scene objects by name and is used where the object checked may be
 * inactive. The analytics tests read GA_Queue.Items to see which events were queued and in what
 * order.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

/// <summary>
/// J24-J29: sound, texts, NPC life, the ending, analytics and the utilities scene.
/// </summary>
public class SystemsTests : GameTest
{


    static GameObject Any(string name)
    {
        // First throws when no object has the name, so a missing object fails the test at this
        // call.
        return EngineHost.SceneObjects().First(g => g.name == name);
    }

    static float Volume(string clip)
    {
        // Only sources playing right now count; the first match wins when several play the same
        // clip.
        AudioSource a = ((AudioSource[])UnityEngine.Object.FindObjectsOfType(typeof(AudioSource))).FirstOrDefault(s => s.isPlaying && s.clip.name == clip);
        return a == null ? -1 : a.volume;
    }

    void Tap(string name, float wait) { game.Tap(name); game.Wait(wait); }

    /// <summary>
    /// Picks up the key through its bubble, opens the coat, drops the key on the door, waits 4 s
    /// for the walk and unlock, then goes through the door.
    /// </summary>
    void UnlockAndGoOut()
    {
        Tap("Key", 3); Tap("BubblePick", 3); Tap("MulderIcon", 1);
        game.Drag("icon:key", "DoorToOutside"); game.Wait(4);
        Tap("DoorToOutside", 1);
    }

    [Fact]
    public void FootstepsAmbienceByDistanceDucksUnderDialogueAndChanges()
    {
        game.Start("main_beta", "Playing");
        // At the start the inside ambience plays at full volume and the radio is silent.
        Assert.Equal(1f, Volume("ambience_inside"));
        Assert.Equal(-1f, Volume("radio_song"));
        game.Tap("SpotBehindCrate");
        Assert.True(Volume("tap_floor") > 0);
        bool left = false, right = false;
        // Footsteps alternate, so the 30 one-frame steps record whether each side played at least
        // once; |= keeps a hit from any frame.
        for (int i = 0; i < 30; i++) { game.Frames(1); left |= Volume("footstep_left") > 0; right |= Volume("footstep_right") > 0; }
        Assert.True(left && right);
        game.Wait(3);
        Tap("Painting", 0.5f);
        Assert.Equal(1f, Volume("painting_examine"));
        // While the painting's examine clip plays, the inside ambience is ducked into the 0.2 to
        // 0.3 range.
        Assert.InRange(Volume("ambience_inside"), 0.2f, 0.3f);
        Tap("Lamp", 4);
        Assert.True(Volume("ambience_dark") > 0);
        bool radio = false;
        // The radio starts within 10 frames of the lamp going dark, and the dark ambience replaces
        // the inside one.
        for (int i = 0; i < 10; i++) { game.Frames(1); radio |= Volume("radio_song") > 0; }
        Assert.True(radio);
        Assert.Equal(-1f, Volume("ambience_inside"));
        Assert.Contains("SM::PlayClip: lamp_switch", log.ToString());

        // Left before their sounds are done: the stinger's delayed start is cancelled, and the
        // radio, left and re-entered while fading out, reports its end once.
        game.Start("main_beta", "Playing");
        // Only log text written after this restart is checked at the end, so lines from the first
        // half cannot count.
        int from = log.ToString().Length;
        Tap("Lamp", 2.3f);
        game.Tap("SpotInside");
        bool stinger = false;
        // Leaving 2.3 s after the lamp, before its stinger starts, must cancel the delayed stinger
        // in the 20 frames that follow.
        for (int i = 0; i < 20; i++) { game.Frames(1); stinger |= Volume("stinger_bass_01") > 0 || Volume("stinger_piano_02") > 0; }
        Assert.False(stinger);
        Tap("Lamp", 3);
        // Assert.Single with a predicate requires exactly one such line, so the radio's end is
        // reported once despite leaving and re-entering.
        Assert.Single(log.ToString().Substring(from).Split('\n'), l => l == "The radio song ended.");
    }

    [Fact]
    public void SoundOffMutesAndLoadsNothingImportantDialogueQueuesGroupsStop()
    {
        game.Start("main_beta", "Playing");
        SoundManager sm = SoundManager.Instance;
        // With 0 as the middle argument the clip reaches the 0.5 target within one frame.
        sm.FadeClip("ambience_inside", 0, 0.5f);
        game.Frames(1);
        Assert.Equal(0.5f, Volume("ambience_inside"));
        // A call with true as its third argument is queued behind the playing clip; a call without
        // it returns null while dialogue plays.
        BasicSound first = sm.PlayDialogueClip("turtle_d2_25", null, true);
        Assert.Null(sm.PlayDialogueClip("turtle_d2_26"));
        BasicSound queued = sm.PlayDialogueClip("turtle_thanks", null, true);
        Assert.True(first.AudioSource.isPlaying);
        Assert.False(queued.AudioSource.isPlaying);
        // After 2.2 s the first clip has ended and the queued one has started.
        game.Wait(2.2f);
        Assert.False(first.AudioSource.isPlaying);
        Assert.True(queued.AudioSource.isPlaying);
        // Stopping the Ambience group stops ambience_inside, so Volume reports -1.
        sm.StopClips(SoundGroup.GROUP.Ambience);
        Assert.Equal(-1f, Volume("ambience_inside"));

        Tap("Menu", 0.5f); Tap("BookmarkSettings", 0.5f); Tap("VolumnButtonOff", 0.5f); Tap("Resume", 0.5f);
        // Sound off pauses the AudioListener and makes LoadClip return null instead of a clip.
        Assert.True(AudioListener.pause);
        Assert.Null(sm.LoadClip("tap_floor", null));
        // The setting survives a restart: sound stays off and no ambience is started.
        game.Start("main_beta", "Playing");
        Assert.False(SoundManager.Instance.IsSoundOn);
        Assert.True(AudioListener.pause);
        Assert.Equal(-1f, Volume("ambience_inside"));
    }

    [Fact]
    public void LanguageLoadsTheDanishScriptAndStays()
    {
        game.Start();
        Assert.Contains("Title\"The Case\"", game.Look());
        Tap("SettingsButton", 0.5f);
        Tap("Danish", 0.5f);
        // The Danish choice replaces texts at once and, after the restart, the title as well.
        Assert.Contains("SettingsTitle\"Indstillinger\"", game.Look());
        game.Start();
        Assert.Contains("Title\"Sagen\"", game.Look());
    }

    [Fact]
    public void TextsWrapAndUnknownIdsAreMissing()
    {
        game.Start("main_beta", "Playing");
        Assert.Equal("Missing Text!", TextManager.Instance.GetText("no_such_text"));
        // A null id gives the same placeholder as an unknown one instead of throwing.
        Assert.Equal("Missing Text!", TextManager.Instance.GetText(null));
        Tap("Menu", 0.5f); Tap("BookmarkTutorial", 0.5f);
        string[] lines = Session.Find("TutorialText").GetComponent<TextMesh>().text.Split('\n');
        Assert.Equal(3, lines.Length);
        // The tutorial text is wrapped into three lines of 1 to 37 characters each.
        Assert.All(lines, l => Assert.InRange(l.Length, 1, 37));
        Assert.Equal("Tap to walk, tap things to look at", lines[0]);
    }

    [Fact]
    public void BeaverWalksBothPathsWhenThePlayerFirstGoesOutSignFlickers()
    {
        game.Start("main_beta", "Playing");
        UnlockAndGoOut();
        GameObject beaver = Session.Find("Beaver");
        Animator animator = beaver.GetComponent<Animator>();
        // The beaver starts walking when the player first goes outside, and 7 s later is within 1
        // unit of its far point.
        Assert.True(animator.GetBool("Walking"));
        game.Wait(7);
        Assert.True(Vector3.Distance(beaver.transform.position, new Vector3(64, 0.5f, 4)) < 1);
        GameObject light = Any("SignLight");
        int changes = 0;
        bool was = light.activeInHierarchy;
        // Over 90 frames each switch of SignLight between active and inactive is counted; three or
        // more show it flickering.
        for (int i = 0; i < 90; i++) { game.Frames(1); if (light.activeInHierarchy != was) { changes++; was = light.activeInHierarchy; } }
        Assert.True(changes >= 3);
        Assert.DoesNotContain("The beaver is back.", log.ToString());
        game.Wait(9);
        // The beaver returns only after the further 9 s, stops walking and ends exactly on its
        // start point.
        Assert.Contains("The beaver is back.", log.ToString());
        Assert.False(animator.GetBool("Walking"));
        Assert.Equal(new Vector3(55, 0.5f, 4), beaver.transform.position);
    }

    [Fact]
    public void TurtleTracksGlancesAndStillsInDialogueKeyGlows()
    {
        game.Start("main_beta", "Playing");
        HeadLookController head = Session.Find("Turtle").GetComponent<HeadLookController>();
        // Before the player moves, the head target is over 1 unit from the neck.
        Assert.True(Vector3.Distance(Any("Neck").transform.position, head.target) > 1);
        game.Wait(2);
        Tap("SpotInside", 3);
        Assert.Contains("Turtle started to look at: Player", log.ToString());
        bool tracked = false, glanced = false;
        for (int i = 0; i < 150; i++)
        {
            game.Frames(1);
            // Over 150 frames the target must at some frame come within 0.3 of the neck and at
            // another equal one of the two look points; |= keeps each hit.
            tracked |= Vector3.Distance(Any("Neck").transform.position, head.target) < 0.3f;
            glanced |= head.target == Any("TurtleLook1").transform.position || head.target == Any("TurtleLook2").transform.position;
        }
        Assert.True(tracked && glanced);
        // The key's glow amount is 0 until it is tapped and 1 after.
        Assert.True(Session.Find("Key").renderer.material.GetFloat("_Amount") == 0);
        Tap("Key", 3);
        Assert.Equal(1f, Session.Find("Key").renderer.material.GetFloat("_Amount"));
        // Taken and hidden, the key stops hearing the player's moves; the album hears each once.
        Tap("BubblePick", 2);
        // Reflection reads the player's private position delegate; after the pickup exactly one
        // HighlightObject target remains in its invocation list.
        Delegate moves = (Delegate)typeof(Player).GetField("OnPlayerPositionUpdate", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Session.Find("Player").GetComponent<Player>());
        Assert.Single(moves.GetInvocationList(), d => d.Target is HighlightObject);
        Tap("Turtle", 3); Tap("BubbleTalk", 2);
        // Entering the dialogue sets the head controller's stahp flag.
        Assert.True(head.stahp);
    }

    [Fact]
    public void EndingRunsTheOutroThenCreditsThenTheMenu()
    {
        game.Start("main_beta", "Playing");
        Assert.DoesNotContain("ticking(", game.Look());
        // Four album visits then this reply path start the ending instead of an ordinary talk.
        for (int i = 0; i < 4; i++) { Tap("Album", 3); Tap("Resume", 0.5f); }
        Tap("Turtle", 3); Tap("BubbleTalk", 2); Tap("Main Dialogue", 2); Tap("Option1", 3); Tap("Main Dialogue", 0.5f);
        string look = game.Look();
        Assert.Contains("state Outro | camera FinalCamera1", look);
        Assert.Contains("OutroText\"", look);
        Assert.Contains("ticking(", look);
        // After 3.5 s the outro has moved to the second camera with glass shards spawned and the
        // ticking still shown.
        game.Wait(3.5f);
        Assert.Contains("ticking(", game.Look());
        Assert.Contains("camera FinalCamera2", game.Look());
        Assert.NotNull(Session.Find("GlassShards(Clone)"));
        // 6 s more brings the fire, the lights-off and beaver log lines, the third camera, and the
        // room object made inactive.
        game.Wait(6);
        Assert.True(Any("Fire1").activeInHierarchy);
        Assert.Contains("The lights are off.", log.ToString());
        Assert.Contains("The beaver fades.", log.ToString());
        Assert.DoesNotContain("ticking(", game.Look());
        Assert.Contains("camera FinalCamera3", game.Look());
        Assert.False(Any("1. RoomInside").activeInHierarchy);
        Assert.True(Any("FinalPicture2").activeInHierarchy);
        // 3 s later the first final picture has faded to alpha 0 and the second is inactive; 1.5 s
        // after that the credits scene loads.
        game.Wait(3);
        Assert.Contains("FinalPicture1(alpha 0.00)", game.Look());
        Assert.False(Any("FinalPicture2").activeInHierarchy);
        game.Wait(1.5f);
        Assert.StartsWith("scene credits", game.Look());
        float y = Session.Find("Credits").transform.position.y;
        game.Wait(10);
        // The credits move up between 90 and 110 units in 10 s.
        Assert.InRange(Session.Find("Credits").transform.position.y - y, 90, 110);
        Assert.Contains("CreditsLine1\"A game made by students.\"", game.Look());
        game.Wait(31);
        Assert.StartsWith("scene main_menu", game.Look());
        Assert.DoesNotContain("Error:", log.ToString());
        // The analytics queue holds the checkpoint event queued during the outro.
        Assert.Contains("Checkpoint:BreakCarWindow", GA_Queue.Items.Select(i => (string)i.Parameters["event_id"]));
    }

    [Fact]
    public void FirstTalkDoesNotEndTheGame()
    {
        game.Start("main_beta", "Playing");
        Tap("Turtle", 3); Tap("BubbleTalk", 2);
        Assert.Contains("state Dialogue", game.Look());
        // Closing the first talk returns to Playing, and 2 s later the ending has not begun.
        Tap("CloseDialogue", 1);
        Assert.Contains("state Playing", game.Look());
        game.Wait(2);
        Assert.Contains("state Playing", game.Look());
    }

    [Fact]
    public void AnalyticsFormSendsTheUserThenGameEventsQueue()
    {
        game.Start("main_beta", "Playing");
        // Taps at fixed screen points, measured down from the top by subtracting from
        // Screen.height, fill in and send the analytics form.
        game.TapAt(new Vector2(220, Screen.height - 175));
        game.TapAt(new Vector2(230, Screen.height - 285));
        game.TapAt(new Vector2(245, Screen.height - 115));
        // After sending, the form object is gone and the queue holds exactly one user item with
        // the chosen gender and birth year.
        Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(GameAnalyticsGUI)));
        GA_Item user = GA_Queue.Items.Single();
        Assert.Equal(GA_Submit.CategoryType.GA_User, user.Type);
        Assert.Equal('M', user.Parameters["gender"]);
        Assert.Equal("2012", user.Parameters["birth_year"]);
        Tap("Jar", 4);
        Tap("Drawer", 4);
        Tap("Turtle", 3); Tap("BubbleTalk", 2); Tap("Main Dialogue", 2); Tap("Option1", 2);
        // Skip(1) drops the user item, so the remaining event ids must match this exact order.
        string[] ids = GA_Queue.Items.Skip(1).Select(i => (string)i.Parameters["event_id"]).ToArray();
        Assert.Equal(new[] { "Item:Pickup:jar", "Item:Give:suicideNote", "Dialogue:Start", "Dialogue:Select:turtle_d1_1" }, ids);
        // Item 1 is the jar pickup; its x parameter must lie between -3 and -2.
        Assert.InRange((float)GA_Queue.Items.ToArray()[1].Parameters["x"], -3f, -2f);
    }

    [Fact]
    public void InactiveFormSendsDefaultsOnlyWithoutAUser()
    {
        game.Start("main_beta", "Playing");
        GameAnalyticsGUI form = new GameObject("DefaultForm").AddComponent<GameAnalyticsGUI>();
        // An inactive form sends only defaults: birth year 1990, no gender, and removes its own
        // object.
        form.isActive = false;
        game.Frames(2);
        GA_Item user = GA_Queue.Items.Single();
        Assert.Equal("1990", user.Parameters["birth_year"]);
        Assert.False(user.Parameters.ContainsKey("gender"));
        Assert.Null(Session.Find("DefaultForm"));
        game.TapAt(new Vector2(245, Screen.height - 115));
        Assert.Equal(2, GA_Queue.Items.Count);
        // A second inactive form queues nothing, so the count stays at 2.
        new GameObject("DefaultForm").AddComponent<GameAnalyticsGUI>().isActive = false;
        game.Frames(2);
        Assert.Equal(2, GA_Queue.Items.Count);
    }

    [Fact]
    public void UtilitiesScenePoolsAtlasHashesAndTestTools()
    {
        game.Start("utilities");
        Assert.Contains("Time elapsed:", log.ToString());
        // The utilities scene starts three looping sounds and logs its elapsed time.
        Assert.Equal(3, ((AudioSource[])UnityEngine.Object.FindObjectsOfType(typeof(AudioSource))).Count(a => a.isPlaying && a.loop));
        game.Tap("Spawn");
        game.Tap("Spawn");
        GameObject first = Session.Find("Pooled");
        game.Tap("Pooled");
        Assert.False(first.activeInHierarchy);
        game.Tap("Spawn");
        // Tapping a pooled object deactivates it; the next Spawn reactivates that object, so three
        // spawns leave only two objects.
        Assert.True(first.activeInHierarchy);
        Assert.Equal(2, EngineHost.SceneObjects().Count(g => g.name == "Pooled"));
        // Splitting on the text gives one more part than occurrences, so this requires three spawn
        // lines.
        Assert.Equal(3, log.ToString().Split("Pooled spawned").Length - 1);
        Assert.Contains("Pooled recycled", log.ToString());

        game.Tap("Atlas");
        Material m = Session.Find("Atlas").renderer.material;
        Assert.Equal("atlas", m.mainTexture.name);
        Assert.Equal(new Vector2(0.5f, 0.5f), m.GetTextureOffset("_MainTex"));
        // The first tap sets offset 0.5 and scale -0.5 on the main texture; after three more the
        // scale is zero.
        Assert.Equal(new Vector2(-0.5f, -0.5f), m.GetTextureScale("_MainTex"));
        game.Tap("Atlas"); game.Tap("Atlas"); game.Tap("Atlas");
        Assert.Equal(Vector2.zero, m.GetTextureScale("_MainTex"));

        game.Tap("Md5");
        // The tap shows a hash as hex in the look text.
        Assert.Contains("Md5\"1fa332533e73071fab191b43fcaad440\"", game.Look());
        game.Key(KeyCode.D);
        game.Key(KeyCode.W);
        // The D and W keys together move the test object to this position.
        Assert.Contains("TestMovePosition\"-5.0,4.0,1.0\"", game.Look());
    }
}
