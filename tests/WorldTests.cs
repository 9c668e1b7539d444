/*
 * Drives the main_beta scene through the game harness with xUnit facts, each calling Play for a
 * fresh session before tapping, dragging and waiting. The tests then check the player's animation,
 * position, head-look target, inventory, shown objects, text box and the harness's Look summary.
 * At and Shown find objects by name, Flat measures distance on the ground plane so height
 * differences are ignored, and Log returns only the log text written during a block of steps. The
 * waits are sized to let walks, animations and fades finish, so each asserted state depends on
 * those durations.
 */
using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing in main_beta: walk, look, examine and interact, bubbles, pick up, doors, cameras.
/// </summary>
public class WorldTests : GameTest
{
    /// <summary>
    /// Set by Play and null before it, so every helper that reads player must run after Play.
    /// </summary>
    Player player;

    void Play()
    {
        // The scene is started before the lookup so the Player object exists for it; if none is
        // found, the cast leaves player null.
        game.Start("main_beta", "Playing");
        player = (Player)UnityEngine.Object.FindObjectOfType(typeof(Player));
    }

    /// <summary>
    /// The log printed while the steps run.
    /// </summary>
    string Log(System.Action steps)
    {
        // Marks the buffer's current length, so the result holds only what steps appended. This
        // relies on the buffer only growing while steps run: a shorter buffer would make Substring
        // throw.
        int start = log.GetStringBuilder().Length;
        steps();
        // For example, with 40 characters logged before and 25 appended during steps,
        // Substring(40) returns just those 25.
        return log.ToString().Substring(start);
    }

    /// <summary>
    /// No null check here: if Session.Find returns null, reading transform throws instead of
    /// returning a default.
    /// </summary>
    static Vector3 At(string name) => Session.Find(name).transform.position;

    static bool Shown(string name)
    {
        GameObject go = Session.Find(name);
        // Counts as shown only when the object exists, is active through its parents and has its
        // renderer on; a null lookup gives false instead of throwing.
        return go != null && go.activeInHierarchy && go.renderer.enabled;
    }

    /// <summary>
    /// Drops y before measuring. For (1,5,2) and (4,0,6) the result is 5, so a player on the floor
    /// still matches a spot placed higher up.
    /// </summary>
    static float Flat(Vector3 a, Vector3 b) => Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z));

    PlayerAnimator.PlayerAnimation Anim => player.Animator.CurrentAnimation;

    HeadLookController Head => player.GetComponent<HeadLookController>();

    string TextBox()
    {
        GameObject box = Session.Find("TextBox");
        // Null when the box is missing, inactive or hidden, so comparing against a string fails
        // when no text is on screen.
        return box != null && box.activeInHierarchy && box.renderer.enabled ? box.GetComponent<TextMesh>().text : null;
    }

    string[] Items()
    {
        // Names keep inventory order, so tests that compare whole arrays also check the order in
        // which items were taken.
        return player.PlayerInventory.AllItems.ConvertAll(i => i.ItemName).ToArray();
    }

    static GameObject Any(string name)
    {
        // Scans every scene object by name and returns the first match, or null. Tests use it for
        // objects that may be inactive, such as the outside room before the door is used.
        foreach (GameObject go in EngineHost.SceneObjects()) if (go.name == name) return go;
        return null;
    }

    /// <summary>
    /// Takes the key through its Pick bubble, opens the inventory with the icon tap and drags the
    /// key icon onto the door. Each wait lets the walk, pick-up or door use finish before the next
    /// input.
    /// </summary>
    void UnlockTheDoorWithTheKey()
    {
        game.Tap("Key");
        game.Wait(3);
        game.Tap("BubblePick");
        game.Wait(1.5f);
        game.Tap("MulderIcon");
        game.Wait(1);
        game.Drag("icon:key", "DoorToOutside");
        game.Wait(4);
    }

    [Fact]
    public void TapOnTheFloorWalksThePlayerThere()
    {
        Play();
        Vector3 spot = At("SpotInside"), start = player.transform.position;
        game.Tap("SpotInside");
        // Three frames are enough for the walk to start and for the tap marker to spawn on the
        // tapped spot.
        game.Frames(3);
        Assert.Equal(PlayerAnimator.PlayerAnimation.Walk, Anim);
        Assert.True(player.GetComponent<Animator>().GetBool("Walk"));
        Assert.True(Shown("TapMarker(Clone)"));
        Assert.True(Flat(At("TapMarker(Clone)"), spot) < 0.01f);
        game.Wait(2);
        // The heading is checked on the ground plane: zeroing y means only the turn counts, and it
        // must be within 10 degrees.
        Vector3 toSpot = spot - start;
        toSpot.y = 0;
        Assert.True(Vector3.Angle(player.transform.forward, toSpot) < 10);
        Assert.Equal(PlayerAnimator.PlayerAnimation.Idle, Anim);
        // The walk only has to end within 1.5 ground units of the spot, and the marker must be
        // gone by then.
        Assert.True(Flat(player.transform.position, spot) < 1.5f);
        Assert.False(Shown("TapMarker(Clone)"));
        Assert.Contains("player at -3.0,-3.5 Idle", game.Look());
    }

    [Fact]
    public void WalkFallsBackToTheNavmeshBehindAnObstacleAndIgnoresATapAtTheFeet()
    {
        Play();
        Vector3 start = player.transform.position;
        Camera cam = Camera.main;
        // Projects the floor point under the player to the screen, so the tap lands at the
        // player's own feet; the player must stay Idle at exactly the start position.
        Vector3 feet = cam.WorldToScreenPoint(new Vector3(start.x, 0, start.z));
        game.TapAt(new Vector2(feet.x, feet.y));
        game.Frames(2);
        Assert.Equal(PlayerAnimator.PlayerAnimation.Idle, Anim);
        Assert.Equal(start, player.transform.position);

        // The straight walk stops short of the crate; the navmesh agent takes the player on.
        game.Tap("SpotBehindCrate");
        // After 1.3 waits the agent must be headed for the spot with more than 1 unit left, which
        // shows the navmesh leg is under way.
        game.Wait(1.3f);
        NavMeshAgent agent = player.GetComponent<NavMeshAgent>();
        Assert.True(Flat(agent.destination, At("SpotBehindCrate")) < 0.01f);
        Assert.True(agent.remainingDistance > 1);
        Assert.Equal(PlayerAnimator.PlayerAnimation.Walk, Anim);
        game.Wait(2);
        Assert.Equal(PlayerAnimator.PlayerAnimation.Idle, Anim);
        Assert.True(Flat(player.transform.position, At("SpotBehindCrate")) < 1.5f);
    }

    [Fact]
    public void ThePlayerLooksAtATappedThing()
    {
        Play();
        Transform head = Session.Find("Head").transform;
        game.Tap("Painting");
        // Read right after the tap with no wait, so the look target must be set by the tap itself.
        Vector3 target = Head.target;
        Assert.True(Vector3.Distance(target, At("Painting")) < 1.5f);
        Assert.True(Head.overrideAnimation);
        // The head must turn at least 10 degrees closer within one wait. For example, from 40
        // degrees off it must end under 30.
        float before = Vector3.Angle(head.forward, target - head.position);
        game.Wait(1);
        Assert.True(Vector3.Angle(head.forward, target - head.position) < before - 10);
        // A forward x below -0.2 checks that the head turned toward negative x.
        Assert.True(head.forward.x < -0.2f);
        game.Wait(5);
        // Six waits after the tap the target is still the painting, so this look is not reset
        // within that time.
        Assert.Equal(target, Head.target);
    }

    [Fact]
    public void AFloorTapLooksAtEyeHeightAndOtherLooksResetAfterAWhile()
    {
        Play();
        Transform forward = Session.Find("OriginalForward").transform;
        Vector3 spot = At("SpotInside");
        game.Tap("SpotInside");
        // A floor tap aims the head at the spot's x and z but at the height of OriginalForward,
        // not at the floor.
        Assert.True(Vector3.Distance(new Vector3(spot.x, forward.position.y, spot.z), Head.target) < 0.01f);
        game.Wait(2);
        // Once the walk is over, the target is back on OriginalForward and the animation override
        // is off.
        Assert.True(Vector3.Distance(forward.position, Head.target) < 0.01f);
        Assert.False(Head.overrideAnimation);

        // Taps the screen point 1.5 units above the crate. The target must lie within 0.1 of that
        // world point and return to OriginalForward after 5.5 waits.
        Vector3 top = Camera.main.WorldToScreenPoint(At("Crate") + new Vector3(0, 1.5f, 0));
        game.TapAt(new Vector2(top.x, top.y));
        Assert.True(Vector3.Distance(Head.target, At("Crate") + new Vector3(0, 1.5f, 0)) < 0.1f);
        game.Wait(5.5f);
        Assert.True(Vector3.Distance(forward.position, Head.target) < 0.01f);
    }

    [Fact]
    public void TapsExamineOrWalkThereAndInteract()
    {
        Play();
        Vector3 start = player.transform.position;
        game.Tap("Painting");
        // The text and the clue appear with no wait, and the player has not moved a wait later, so
        // the painting is examined from where the player stands.
        Assert.Equal("An old painting of the sea.", TextBox());
        Assert.True(player.PlayerInventory.ContainsClue("clue_painting"));
        game.Wait(1);
        Assert.Equal(start, player.transform.position);

        game.Tap("Window");
        Assert.Equal("It is raining outside.", TextBox());
        // The window's clue arrives only after a delay, unlike the painting's.
        Assert.False(player.PlayerInventory.ContainsClue("clue_window"));
        game.Wait(4);
        Assert.True(player.PlayerInventory.ContainsClue("clue_window"));

        game.Tap("Lamp");
        // LampLight shows two frames after the tap while the player is still walking. It is off
        // three waits later, with the player within 2.5 of the lamp.
        game.Frames(2);
        Assert.True(Shown("LampLight"));
        Assert.Equal(PlayerAnimator.PlayerAnimation.Walk, Anim);
        game.Wait(3);
        Assert.False(Shown("LampLight"));
        Assert.True(Flat(player.transform.position, At("Lamp")) < 2.5f);
    }

    [Fact]
    public void InteractActionsRunOnlyWhenTheirConditionsHold()
    {
        Play();
        game.Tap("Cupboard");
        game.Wait(3);
        Assert.Equal("The cupboard will not open.", TextBox());
        Assert.Null(Session.Find("CupboardOpen"));

        // The painting tap adds clue_painting, and only after that does the cupboard tap open the
        // cupboard.
        game.Tap("Painting");
        string log = Log(() => { game.Tap("Cupboard"); game.Wait(1); });
        Assert.Contains("The cupboard opened.", log);
        Assert.True(Session.Find("CupboardOpen").activeInHierarchy);
        // A second use after walking away logs the open-state line and not the opening line, so
        // the open action runs once.
        log = Log(() => { game.Tap("SpotInside"); game.Wait(3); game.Tap("Cupboard"); game.Wait(4); });
        Assert.Contains("The cupboard is open.", log);
        Assert.DoesNotContain("The cupboard opened.", log);

        game.Tap("Lamp");
        game.Wait(4);
        // A second lamp use must log neither lamp_switch nor any Error.
        log = Log(() => { game.Tap("SpotInside"); game.Wait(3); game.Tap("Lamp"); game.Wait(4); });
        Assert.DoesNotContain("lamp_switch", log);
        Assert.DoesNotContain("Error", log);
    }

    [Fact]
    public void ArrivingShowsBubblesAndTheChoiceRunsItsActions()
    {
        Play();
        game.Tap("Key");
        game.Wait(3);
        Assert.True(Shown("BubblePick") && Shown("BubbleExamine"));
        Assert.False(Shown("BubbleTalk"));
        // On arrival, Examine sits left of Pick in world x, and no Talk bubble is offered for the
        // key.
        Assert.True(At("BubbleExamine").x < At("BubblePick").x);
        game.Tap("BubblePick");
        // Choosing one bubble hides both at once.
        Assert.False(Shown("BubblePick") || Shown("BubbleExamine"));
        game.Wait(1.5f);
        // Assert.Single fails unless exactly one item is held.
        Assert.Equal("key", Assert.Single(player.PlayerInventory.AllItems).ItemName);
    }

    [Fact]
    public void ATapElsewhereOrOnAnotherThingClosesTheBubblesAndTalkOpensTheDialogue()
    {
        Play();
        game.Tap("Key");
        game.Wait(3);
        // A floor tap closes the key's bubbles; after the walk the key is still in the scene and
        // nothing was taken.
        game.Tap("SpotInside");
        Assert.False(Shown("BubblePick") || Shown("BubbleExamine"));
        game.Wait(3);
        Assert.Empty(player.PlayerInventory.AllItems);
        Assert.True(Session.Find("Key").activeInHierarchy);

        // Left for another thing, the key's bubbles close and a later choice does not take it.
        game.Tap("Key");
        game.Wait(3);
        game.Tap("Turtle");
        Assert.False(Shown("BubblePick"));
        game.Wait(3);
        Assert.True(Shown("BubbleTalk") && Shown("BubbleExamine"));
        game.Tap("BubbleTalk");
        game.Wait(1);
        // Look reports both the game state and the active camera after the talk choice.
        Assert.Contains("state Dialogue", game.Look());
        Assert.Contains("camera TurtleCamera", game.Look());
        game.Wait(2);
        Assert.Empty(Items());
    }

    [Fact]
    public void PickingUpPlaysTheAnimationThenTakesTheItem()
    {
        Play();
        GameObject jar = Session.Find("Jar");
        // After 1.2 waits the pick-up animation is on, but the item is not yet taken and the jar
        // is still active.
        string log = Log(() => { game.Tap("Jar"); game.Wait(1.2f); });
        Assert.Equal(PlayerAnimator.PlayerAnimation.MedPickUp, Anim);
        Assert.True(player.GetComponent<Animator>().GetBool("MedPickUp"));
        Assert.Empty(Items());
        Assert.True(jar.activeInHierarchy);
        // += joins the next capture, so the later asserts see the log from both stretches.
        log += Log(() => game.Wait(1));
        Assert.Equal(new[] { "jar" }, Items());
        Assert.False(jar.activeInHierarchy);
        Assert.True(jar.GetComponent<ItemContainer>().Item.IsPicked);
        Assert.Equal(PlayerAnimator.PlayerAnimation.Idle, Anim);
        Assert.Contains("SM::PlayClip: jar_pickup", log);
        // No watcher message yet, because only the jar is held.
        Assert.DoesNotContain("Jar and foam", log);
        Assert.DoesNotContain("Error", log);

        // A walk begun during a pick-up keeps its animation; at its end only Idle is on.
        game.Tap("Box");
        game.Wait(2);
        game.Tap("SpotInside");
        game.Wait(0.8f);
        // 0.8 waits into the walk, Walk is the animation shown.
        Assert.Equal(PlayerAnimator.PlayerAnimation.Walk, Anim);
        game.Wait(3);
        Assert.Equal(PlayerAnimator.PlayerAnimation.Idle, Anim);
        Assert.False(player.GetComponent<Animator>().GetBool("Walk"));
    }

    [Fact]
    public void PickUpExternalOnceAndGiveItemLaterAndTheWatcherFiresWhenBothAreHeld()
    {
        Play();
        game.Tap("Jar");
        game.Wait(3);
        string log = Log(() => { game.Tap("Box"); game.Wait(2); });
        Assert.Equal(PlayerAnimator.PlayerAnimation.HighPickUp, Anim);
        log += Log(() => game.Wait(1));
        Assert.Equal(new[] { "jar", "foam" }, Items());
        // The box stays shown after its pick-up, unlike the jar.
        Assert.True(Shown("Box"));
        Assert.Contains("SM::PlayClip: foam_pickup", log);
        // The watcher line is logged once both jar and foam are held.
        Assert.Contains("Jar and foam: they could go together.", log);

        game.Tap("SpotInside");
        game.Wait(3);
        game.Tap("Box");
        bool again = false;
        // Checks each of 120 frames rather than just the end, so even a brief return to HighPickUp
        // on the second box tap fails the test.
        for (int i = 0; i < 120; i++)
        {
            game.Frames(1);
            again |= Anim == PlayerAnimator.PlayerAnimation.HighPickUp;
        }
        Assert.False(again);
        Assert.Equal(PlayerAnimator.PlayerAnimation.Idle, Anim);

        game.Tap("Drawer");
        game.Wait(6);
        // The drawer adds its item after the others while staying shown.
        Assert.Equal(new[] { "jar", "foam", "suicideNote" }, Items());
        Assert.True(Shown("Drawer"));
    }

    [Fact]
    public void AnUnlockedDoorTakesThePlayerIntoTheNextRoom()
    {
        Play();
        UnlockTheDoorWithTheKey();
        Assert.Equal("The key fits. The door is open now.", TextBox());
        // The drag used up the key, so the inventory is empty again.
        Assert.Empty(Items());
        // Any is used for the outside room because it is still inactive here.
        GameObject inside = Session.Find("1. RoomInside"), outside = Any("2. RoomOutside");
        // At 0.7 waits the door animation and fade are running, the fade alpha is above 0.5, both
        // rooms are active and world touch input is off.
        string log = Log(() => { game.Tap("DoorToOutside"); game.Wait(0.7f); });
        Assert.Equal(PlayerAnimator.PlayerAnimation.OpenDoor, Anim);
        Assert.True(Shown("Fade"));
        Assert.True(Session.Find("Fade").renderer.sharedMaterial.color.a > 0.5f);
        Assert.True(inside.activeInHierarchy && outside.activeInHierarchy);
        Assert.False(InputManager.Instance.onWorldTouchEnabled);
        // One more wait finishes the move: the player is at SpawnOutside, OutsideCamera replaces
        // MainCamera and the inside room is off.
        log += Log(() => game.Wait(1));
        Assert.True(Flat(player.transform.position, At("SpawnOutside")) < 0.01f);
        Assert.Contains("camera OutsideCamera", game.Look());
        Assert.False(Any("MainCamera").camera.enabled);
        Assert.False(inside.activeInHierarchy);
        Assert.True(outside.activeInHierarchy);
        Assert.Contains("SM::PlayClip: door_open", log);
        Assert.Contains("SM::PlayClip: door_close", log);
        Assert.DoesNotContain("Error", log);
        Assert.Equal("2. RoomOutside", ((Level)UnityEngine.Object.FindObjectOfType(typeof(Level))).CurrentRoom.name);
        // After another wait the fade is hidden and world touch input is on again.
        game.Wait(1);
        Assert.False(Shown("Fade"));
        Assert.True(InputManager.Instance.onWorldTouchEnabled);

        // The return trip through the other door restores the inside room and MainCamera.
        game.Tap("DoorToInside");
        game.Wait(3);
        Assert.True(Flat(player.transform.position, At("SpawnInside")) < 0.01f);
        Assert.Contains("camera MainCamera", game.Look());
        Assert.True(inside.activeInHierarchy);
        Assert.False(outside.activeInHierarchy);
    }

    [Fact]
    public void ALockedDoorStaysShutUntilTheTurtleUnlocksIt()
    {
        Play();
        game.Tap("DoorToOutside");
        game.Wait(4);
        Assert.Equal("The door is locked.", TextBox());
        Assert.Equal(PlayerAnimator.PlayerAnimation.Idle, Anim);
        game.Wait(2);
        Assert.Contains("camera MainCamera", game.Look());
        Assert.True(Session.Find("1. RoomInside").activeInHierarchy);
        Assert.False(Any("2. RoomOutside").activeInHierarchy);

        // The turtle's first talk gives the photo (GiveItem) and unlocks the door (UnlockExternalDoor).
        game.Tap("Turtle");
        game.Wait(3);
        game.Tap("BubbleTalk");
        game.Wait(3);
        // Dialogue buttons are tapped in this order, with a wait after each so every line can
        // advance.
        foreach (string button in new[] { "Main Dialogue", "Option1", "Main Dialogue" })
        {
            game.Tap(button);
            game.Wait(2);
        }
        // After the talk, the photo is the only item held, and the door now leads outside.
        Assert.Equal(new[] { "RabbitPicture" }, Items());
        game.Tap("DoorToOutside");
        game.Wait(5);
        Assert.Contains("camera OutsideCamera", game.Look());
    }

    [Fact]
    public void CameraZonesSwitchCameraAndTheMovingCameraFollows()
    {
        Play();
        UnlockTheDoorWithTheKey();
        game.Tap("DoorToOutside");
        game.Wait(3);
        Transform corner = Any("CornerCamera").transform;
        Vector3 cornerAt = corner.position;
        game.Tap("SpotCorner");
        game.Wait(1);
        Assert.Contains("camera OutsideCamera", game.Look());
        // One wait in, the view is still OutsideCamera and the corner camera has not moved.
        Assert.Equal(cornerAt, corner.position);
        game.Wait(3);
        Assert.Contains("camera CornerCamera", game.Look());
        Assert.False(Any("OutsideCamera").camera.enabled);
        // Once CornerCamera is active it tracks the player's x, keeps its y at 8 and keeps its
        // starting z.
        Assert.True(Mathf.Abs(corner.position.x - player.transform.position.x) < 0.1f);
        Assert.Equal(8, corner.position.y);
        Assert.Equal(cornerAt.z, corner.position.z);

        game.Tap("SpotYard");
        game.Wait(4);
        Assert.Contains("camera OutsideCamera", game.Look());
        Assert.False(corner.gameObject.camera.enabled);
        // After switching back, the corner camera is disabled and no longer tracks the player: its
        // x stays more than 2 above the player's.
        Assert.True(corner.position.x - player.transform.position.x > 2);
    }
}
