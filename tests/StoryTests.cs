/*
 * Plays room 1 of main_beta to check talks with the turtle, clues written into the notebook, and
 * story conditions on the cupboard, lamp, box, key and door. Talk and Answer wrap the tap-and-wait
 * steps that open a talk and pick a reply, and Count measures how often a text appears in the
 * captured log, so a sound or event can be shown to happen once. Assertions read game.Look()
 * snapshots, the log and components found by name, and most tests end by checking that no "Error:"
 * line was logged.
 */
using System;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

/// <summary>
/// J21 dialogue, J22 notebook, J23 story rules, played in main_beta's room 1.
/// </summary>
public class StoryTests : GameTest
{

    /// <summary>
    /// xUnit builds a new instance for each Fact, so every test starts from a freshly loaded
    /// main_beta in the Playing state.
    /// </summary>
    public StoryTests()
    {
        game.Start("main_beta", "Playing");
    }

    /// <summary>
    /// Taps the turtle, waits 2 s so the talk bubble can appear, then taps it; the last 0.5 s lets
    /// the first dialogue line show before any Answer.
    /// </summary>
    void Talk()
    {
        game.Tap("Turtle");
        game.Wait(2);
        game.Tap("BubbleTalk");
        game.Wait(0.5f);
    }

    /// <summary>
    /// The 0.3 s after each reply lets the next line or set of options appear before the following
    /// tap or assertion.
    /// </summary>
    void Answer(string button)
    {
        game.Tap(button);
        game.Wait(0.3f);
    }

    int Count(string line)
    {
        // Each removed occurrence of the text plus newline takes one entry out of the split, so
        // the difference in lengths is the count. Example: "a\nX\nb\nX\n" splits into 5 parts;
        // without "X\n" it is "a\nb\n", 3 parts, giving 2.
        return log.ToString().Split('\n').Length - log.ToString().Replace(line + "\n", "").Split('\n').Length;
    }

    static bool Active(string name)
    {
        // A null from Session.Find counts as not active, so asking about a missing object returns
        // false instead of throwing.
        GameObject go = Session.Find(name);
        return go != null && go.activeInHierarchy;
    }

    [Fact]
    public void TalkingToTheTurtleGivesThePhotoAndUnlocksTheDoor()
    {
        Talk();
        // Opening the talk switches both the game state and the camera, and plays the first line's
        // voice clip.
        Assert.Contains("state Dialogue | camera TurtleCamera", game.Look());
        Assert.Contains("Main Dialogue\"Turtle, talk 1, line 0.\"", game.Look());
        Assert.True(Session.Find("Dialogue turtle_d1_0").GetComponent<AudioSource>().isPlaying);
        Animator turtle = Session.Find("Turtle").GetComponent<Animator>();
        Assert.True(turtle.GetBool("Mood1") && turtle.GetBool("Talk"));
        // After 2 s the first line's talking animation has ended, while the mood flag is not
        // asserted again.
        game.Wait(2);
        Assert.False(turtle.GetBool("Talk"));

        // This reply path, Main Dialogue, Option2, Main Dialogue, reaches the end of talk 1.
        Answer("Main Dialogue");
        Assert.Contains("Title\"Turtle, talk 1, line 0.\"", game.Look());
        Assert.Contains("Option2\"Turtle, talk 1, line 2.\"", game.Look());
        Answer("Option2");
        Assert.Contains("Main Dialogue\"Turtle, talk 1, line 5.\"", game.Look());
        Answer("Main Dialogue");

        // Ending talk 1 restores Playing, hands over the photo, moves the turtle on to its second
        // dialogue and unlocks the door.
        Assert.Contains("state Playing | camera MainCamera", game.Look());
        Assert.Contains("inventory RabbitPicture", game.Look());
        Assert.Equal(DialogueTree.Dialogue.Turtle_Dialogue_2, Session.Find("Turtle").GetComponent<NPC>().currentDialogue);
        Assert.Contains("Unlock door.", log.ToString());

        // The coat icon made during the talk is replaced when Playing comes back: the old one
        // must not answer a notebook swipe.
        game.Tap("Menu");
        // The swipe runs right after the menu opens; the Error check below shows nothing left from
        // the talk reacted to it.
        game.Drag("NotebookRight", "NotebookLeft");
        Assert.Contains("Notebook[notebook_page]", game.Look());
        Assert.DoesNotContain("Error:", log.ToString());
    }

    [Fact]
    public void RepliesAreFilteredGreyedWhenSeenAndTheCloseButtonEndsTheTalk()
    {
        // Without the lamp off, reply 4 is not offered; closing mid-talk goes back to Playing.
        Talk();
        Answer("Main Dialogue");
        // Before the lamp is switched off, Option3 is offered and Option4 stays hidden.
        Assert.True(Active("Option3"));
        Assert.False(Active("Option4"));
        Answer("CloseDialogue");
        Assert.Contains("state Playing | camera MainCamera", game.Look());
        // Closing early ends the talk without the photo being given.
        Assert.DoesNotContain("RabbitPicture", game.Look());

        // Switching the lamp off is the condition that lets reply 4 be offered in the next talk.
        game.Tap("Lamp");
        game.Wait(4);
        Talk();
        Assert.Contains("Main Dialogue\"Turtle, talk 1, line 0.\"", game.Look());
        Answer("Main Dialogue");
        Assert.Contains("Option4\"Turtle, talk 1, line 4.\"", game.Look());
        Answer("Option4");
        // This finishes talk 1, so the next Talk starts talk 2.
        Answer("Main Dialogue");

        // The second talk loops back to replies already picked: they turn grey.
        Talk();
        // The sequence goes back through Option1 three times; each reply already picked is drawn
        // with the grey background, while Option2, never picked, keeps the normal one.
        foreach (string b in new[] { "Main Dialogue", "Option1", "Main Dialogue", "Option1", "Main Dialogue", "Option1", "Main Dialogue", "Main Dialogue" }) Answer(b);
        Assert.Contains("Option1\"Turtle, talk 2, line 4.\" Option1 Background[dialogue_option_grey]", game.Look());
        Assert.Contains("Option2\"Turtle, talk 2, line 5.\" Option2 Background[dialogue_option]", game.Look());

        // A talk without an animator, which StartDialog allows, also closes back to Playing.
        Answer("CloseDialogue");
        StartDialog start = (StartDialog)UnityEngine.Object.FindObjectOfType(typeof(StartDialog));
        // Reflection clears the private dialogueAnimator field on the scene's StartDialog, so the
        // next talk runs without an animator.
        typeof(StartDialog).GetField("dialogueAnimator", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(start, null);
        Talk();
        Answer("CloseDialogue");
        Assert.Contains("state Playing | camera MainCamera", game.Look());
        Assert.DoesNotContain("Error:", log.ToString());
    }

    [Fact]
    public void CluesFillTheNotebookWhichTurnsBySwipesAndBookmarks()
    {
        game.Tap("Painting");
        game.Wait(3);
        game.Tap("Bookshelf");
        game.Wait(4);
        Assert.Contains("Exclamation[exclamation]", game.Look());

        // Painting and books 1-7 fill the clue page; book 8 goes on a new one, shown first.
        game.Tap("Menu");
        Assert.Contains("Notebook[notebook_page]", game.Look());
        Assert.Contains("Text\"Book 8: a page is missing.\"", game.Look());
        Assert.DoesNotContain("Book 7", game.Look());
        // A left-to-right swipe turns back one page, to the full clue page holding the painting
        // and Book 7.
        game.Drag("NotebookLeft", "NotebookRight");
        Assert.Contains("Text\"The painting was moved recently.\"", game.Look());
        Assert.Contains("Text\"Book 7: a page is missing.\"", game.Look());
        // A finger resting on the page turns none; one that moves from its first frame turns it.
        Vector2 left = Session.ScreenPosition("NotebookLeft"), right = Session.ScreenPosition("NotebookRight");
        // A touch held still for 1 s and then lifted must not turn the page, so Book 7 is still
        // shown.
        EngineHost.TouchDown(left);
        game.Wait(1);
        EngineHost.TouchUp();
        game.Wait(0.6f);
        Assert.Contains("Book 7", game.Look());
        EngineHost.TouchDown(right);
        // The touch moves a tenth of the way from right to left each frame, starting in the first
        // frame after going down, which turns forward to Book 8's page.
        for (int i = 1; i <= 10; i++) { game.Frames(1); EngineHost.TouchMove(Vector2.Lerp(right, left, i / 10f)); }
        EngineHost.TouchUp();
        game.Wait(0.6f);
        Assert.Contains("Book 8", game.Look());
        game.Tap("BookmarkSettings");
        Assert.Contains("Notebook[notebook_settings]", game.Look());
        // From the settings page a swipe forward reaches the tutorial page; BookmarkCase then
        // jumps to the start page.
        game.Drag("NotebookRight", "NotebookLeft");
        Assert.Contains("Notebook[notebook_tutorial]", game.Look());
        game.Tap("BookmarkCase");
        Assert.Contains("Notebook[notebook_start] StartText\"The case\"", game.Look());
        game.Tap("Resume");
        Assert.DoesNotContain("Exclamation", game.Look());
        Assert.DoesNotContain("Error:", log.ToString());
    }

    [Fact]
    public void NotesAreAddedOnceAndFourStoryPicturesLeadToTheLastTalk()
    {
        // A second look at the painting adds no second note; a swipe back on the start page stays.
        game.Tap("Painting");
        game.Wait(3);
        game.Tap("Painting");
        game.Wait(3);
        game.Tap("Menu");
        // Two looks at the painting still leave exactly one text id on the clue page.
        Assert.Single(Session.Find("PageClues").GetComponent<Page>().TextIDList);
        game.Tap("BookmarkCase");
        // A backward swipe on the start page has no earlier page to show, so notebook_start stays.
        game.Drag("NotebookLeft", "NotebookRight");
        Assert.Contains("Notebook[notebook_start]", game.Look());
        game.Tap("Resume");

        NPC turtle = Session.Find("Turtle").GetComponent<NPC>();
        for (int i = 1; i <= 4; i++)
        {
            game.Tap("Album");
            game.Wait(4);
            Assert.Contains("state IngameMenu", game.Look());
            Assert.Contains("Picture" + i + "[story_picture_" + i + "]", game.Look());
            // Picture4 may appear only on the fourth visit.
            Assert.Equal(i == 4, game.Look().Contains("Picture4"));
            Assert.Equal(DialogueTree.Dialogue.Turtle_Dialogue_1, turtle.currentDialogue);
            game.Tap("Resume");
        }
        Assert.Equal(DialogueTree.Dialogue.Turtle_Dialogue_3, turtle.currentDialogue);
        Assert.DoesNotContain("Error:", log.ToString());
    }

    [Fact]
    public void TheCupboardOpensOnlyWithThePaintingClueAndRunsItsSceneEvents()
    {
        game.Tap("Cupboard");
        game.Wait(4);
        // Without the painting clue the cupboard gives a refusal text and stays closed.
        Assert.Contains("TextBox\"The cupboard will not open.\"", game.Look());
        Assert.True(Active("CupboardClosed"));

        game.Tap("Painting");
        game.Wait(3);
        game.Tap("Cupboard");
        game.Wait(2);
        Assert.Contains("The cupboard opened.", log.ToString());
        Assert.False(Active("CupboardClosed"));
        Assert.True(Active("CupboardOpen"));
        // Opening runs the cupboard's scene events: the cobweb is removed, the vase gets the
        // broken texture and moves, the note becomes visible and tappable, and a mouse is spawned
        // under the room.
        Assert.Null(Session.Find("Cobweb"));
        GameObject vase = Session.Find("Vase"), note = Session.Find("Note");
        Assert.Equal("vase_broken", vase.renderer.material.mainTexture.name);
        Assert.True(Vector3.Distance(new Vector3(6.5f, 0.3f, 8), vase.transform.position) < 0.01f);
        Assert.True(note.collider.enabled && note.renderer.enabled);
        Assert.Equal("1. RoomInside", Session.Find("Mouse(Clone)").transform.parent.name);
        Assert.True(Session.Find("Cupboard").GetComponent<Animator>().GetBool("Open"));

        // A second tap only logs that the cupboard is open; the count below shows no second mouse
        // is spawned.
        game.Tap("Cupboard");
        game.Wait(2);
        Assert.Contains("The cupboard is open.", log.ToString());
        int mice = 0;
        foreach (GameObject go in EngineHost.SceneObjects()) if (go.name == "Mouse(Clone)") mice++;
        Assert.Equal(1, mice);
        Assert.DoesNotContain("Error:", log.ToString());
    }

    [Fact]
    public void EventsConditionsAndTriggersDriveTheLampBoxDoorAndRoomTwo()
    {
        // The lamp's event switches its glow off through the UpdatedTrigger.
        game.Tap("Lamp");
        // The 4 s wait covers the walk to the lamp and its event before the lights are checked.
        game.Wait(4);
        Assert.False(Active("LampLight"));
        Assert.False(Active("LampGlow"));

        // The box gives its foam once: the event log blocks the second time.
        game.Tap("Box");
        game.Wait(5);
        game.Tap("Box");
        game.Wait(3);
        // The trailing newline makes this match only when foam ends the inventory line.
        Assert.Contains("inventory foam\n", game.Look());
        // Count shows the foam pickup sound played once over both taps.
        Assert.Equal(1, Count("SM::PlayClip: foam_pickup"));

        // The key dropped on the door: the player walks there (PlayerWalksTowards) and unlocks it.
        game.Tap("Key");
        game.Wait(2);
        game.Tap("BubblePick");
        game.Wait(3);
        game.Tap("MulderIcon");
        game.Drag("icon:key", "DoorToOutside");
        // Right after the drop the look text shows the player walking toward the door, before it
        // is unlocked.
        Assert.Contains(" Walk ", game.Look());
        game.Wait(4);
        // A z above 7 shows the player moved across to the door before the unlock was checked.
        Assert.True(Session.Find("Player").transform.position.z > 7);
        Assert.False(Session.Find("DoorToOutside").GetComponent<Door>().IsLocked);

        // Going through enables room 2: its OnEnable logs once more.
        int before = Count("Outside.");
        game.Tap("DoorToOutside");
        game.Wait(6);
        Assert.Contains("camera OutsideCamera", game.Look());
        Assert.Equal(before + 1, Count("Outside."));
        Assert.DoesNotContain("Error:", log.ToString());
    }
}
