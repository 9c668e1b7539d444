using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

/// <summary>
/// J16-J18: the coat inventory, using items on the world, merging items.
/// </summary>
public class InventoryTests : GameTest
{

    public InventoryTests()
    {
        game.Start("main_beta", "Playing");
    }

    void PickUp(params string[] things)
    {
        foreach (string thing in things)
        {
            game.Tap(thing);
            if (thing == "Key")
            {
                game.Wait(2);
                game.Tap("BubblePick");
            }
            game.Wait(5);
        }
    }

    string Inventory()
    {
        string look = game.Look();
        int at = look.IndexOf("| inventory");
        return look.Substring(at + 11, look.IndexOf('\n') - at - 11).Trim();
    }

    void OpenCoat()
    {
        if (Session.Find("Coat").GetComponent<MulderArm>().IsExtended) return;
        game.Tap("MulderIcon");
        game.Wait(1);
    }

    static Vector3 At(string name)
    {
        return Session.Find(name).transform.position;
    }

    [Fact]
    public void CoatShowsIconsAndTheirExamineTextAndPicture()
    {
        PickUp("Jar", "Drawer");
        Assert.Contains("InventoryAlert[", game.Look());

        OpenCoat();
        string look = game.Look();
        Assert.Contains("{jar}", look);
        Assert.Contains("{suicideNote}", look);
        Assert.DoesNotContain("InventoryAlert[", look);

        game.Tap("icon:suicideNote");
        look = game.Look();
        Assert.Contains("TextBox\"A note, written in a hurry.\"", look);
        Assert.Contains("SuicideNotePicture[", look);

        // The next touch (here on the floor) hides the picture and closes the coat.
        game.Tap("SpotInside");
        game.Wait(1);
        look = game.Look();
        Assert.DoesNotContain("SuicideNotePicture[", look);
        Assert.DoesNotContain("{jar}", look);
        Assert.DoesNotContain("Error:", log.ToString());
    }

    [Fact]
    public void ArmStretchesByDragAndTapCloses()
    {
        PickUp("Jar", "Key");
        float rest = At("Coat").x;
        Assert.DoesNotContain("{key}", game.Look());

        // Dragged 80 units right: the coat stretches and shows two icons.
        game.Drag("Coat", "CoatOpen");
        game.Wait(1);
        Assert.Equal(rest + 80, At("Coat").x, 1);
        Assert.True(Session.Find("CoatStretch").transform.localScale.x > 10);
        string look = game.Look();
        Assert.Contains("{jar}", look);
        Assert.Contains("{key}", look);

        // An item without a picture only gives its text.
        game.Tap("icon:jar");
        look = game.Look();
        Assert.Contains("TextBox\"An empty jar.\"", look);
        Assert.DoesNotContain("Picture[", look);

        // A tap on the open arm closes it.
        game.Tap("Coat");
        game.Wait(1);
        Assert.Equal(rest, At("Coat").x, 1);
        Assert.DoesNotContain("{key}", game.Look());
    }

    [Fact]
    public void KeyDroppedOnTheDoorUnlocksIt()
    {
        PickUp("Jar", "Key");
        OpenCoat();
        game.Drag("icon:key", "DoorToOutside");
        game.Wait(4);
        Assert.False(Session.Find("DoorToOutside").GetComponent<Door>().IsLocked);
        Assert.Equal("jar", Inventory());
        string look = game.Look();
        Assert.Contains("TextBox\"The key fits. The door is open now.\"", look);
        Assert.DoesNotContain("{key}", look);
        Assert.Contains("SM::PlayClip: key_use", log.ToString());
    }

    [Fact]
    public void WrongItemsAreRefusedAndFlyBack()
    {
        PickUp("Jar");
        OpenCoat();
        Vector3 slot = At("icon:jar");

        // The door takes only the key: the fail line, the icon back in its slot, no gray copy.
        game.Drag("icon:jar", "DoorToOutside");
        Assert.StartsWith("fail_use_", SoundManager.Instance.CurrentMainSource.ClipName);
        game.Wait(1);
        Assert.Equal(slot.x, At("icon:jar").x, 1);
        Assert.DoesNotContain("static}", game.Look());
        Assert.True(Session.Find("DoorToOutside").GetComponent<Door>().IsLocked);

        // On arrival at the door the refused item is no longer selected.
        game.Wait(3);
        Assert.DoesNotContain("(selected", game.Look());

        // Nor does the turtle take the jar: the selection is dropped, the jar kept.
        OpenCoat();
        game.Drag("icon:jar", "Turtle");
        game.Wait(1);
        Assert.Equal("jar", Inventory());
        Assert.DoesNotContain("Thank you", game.Look());

        // With the sound off the fail line is shown as text.
        game.Tap("Menu");
        game.Tap("BookmarkSettings");
        game.Tap("VolumnButtonOff");
        game.Tap("Resume");
        OpenCoat();
        game.Drag("icon:jar", "DoorToOutside");
        Assert.Contains("TextBox\"That does not work.\"", game.Look());
        Assert.DoesNotContain("Error:", log.ToString());
    }

    [Fact]
    public void GivenPhotoIsUsedOnlyWhenItsIconIsDropped()
    {
        game.Tap("Turtle");
        game.Wait(3);
        game.Tap("BubbleTalk");
        game.Wait(3);
        foreach (string reply in new[] { "Main Dialogue", "Option1", "Main Dialogue" })
        {
            game.Tap(reply);
            game.Wait(1);
        }
        Assert.Equal("RabbitPicture", Inventory());

        // A plain swipe from the floor onto the turtle gives nothing away.
        game.Drag("SpotInside", "Turtle");
        game.Wait(1);
        Assert.Equal("RabbitPicture", Inventory());

        OpenCoat();
        game.Drag("icon:RabbitPicture", "Turtle");
        game.Wait(1);
        Assert.Equal("", Inventory());
        Assert.Contains("Thank you", game.Look());
        Assert.DoesNotContain("Error:", log.ToString());
    }

    [Fact]
    public void JarAndFoamMergeIntoOneItem()
    {
        PickUp("Jar", "Box");
        OpenCoat();
        game.Drag("icon:foam", "icon:jar");
        game.Wait(1);
        Assert.Equal("jar_foam", Inventory());
        string look = game.Look();
        Assert.Contains("{jar_foam}", look);
        Assert.DoesNotContain("{jar}", look);
        Assert.DoesNotContain("{foam}", look);
        Assert.Contains("SM::PlayClip: merge_jar_foam", log.ToString());
    }

    [Fact]
    public void UnfitItemsDoNotMergeAndEitherOrderWorks()
    {
        PickUp("Jar", "Box", "Key");
        OpenCoat();
        Vector3 slot = At("icon:key");
        game.Drag("icon:key", "icon:jar");
        game.Wait(1);
        Assert.Contains("SM::PlayClip: merge_fail", log.ToString());
        Assert.Equal("jar foam key", Inventory());
        Assert.Equal(slot.x, At("icon:key").x, 1);

        game.Drag("icon:jar", "icon:foam");
        game.Wait(1);
        Assert.Equal("key jar_foam", Inventory());

        // The composite is what the turtle wanted.
        game.Drag("icon:jar_foam", "Turtle");
        game.Wait(1);
        Assert.Equal("key", Inventory());
        Assert.Contains("SM::PlayClip: jar_foam_use", log.ToString());
    }
}
