using System.Collections.Generic;
using UnityEngine;
using static Example.B;

namespace Example
{
    /// <summary>
    /// What the GUI part of the scene refers to in the world.
    /// </summary>
    class WorldParts
    {
        public Level Level;
        public Player Player;
        public NPC Turtle;
        public GameObject TurtleEvents;
        public GameObject Ending;
        public FinalEvent Final;
        public ItemContainer Key, Jar, Foam, JarFoam, Photo, Note;
    }

    /// <summary>
    /// `main_beta`: the world. Room "1. RoomInside" (x -10..10) holds the player's start, things
    /// to examine, pick up, merge and use, the turtle to talk to and the sounds; a locked door
    /// leads to "2. RoomOutside" (x 50..70) with the beaver, two camera zones and the ending's
    /// scenery. The player is 2 units tall.
    /// </summary>
    static partial class MainBeta
    {
        static GameObject Thing<T>(string name, GameObject room, float x, float y, float z, float w, float h, float d, params object[] fields) where T : Interactable
        {
            GameObject go = Prop(name, room, x, y, z, w, h, d);
            Add<T>(go, fields);
            return go;
        }

        static void Actions(GameObject go, string list, params Action[] actions)
        {
            Set(go.GetComponent<Interactable>(), list, Acts(actions));
        }

        static Item NewItem(string name, string examineText, Item.ItemPickUpType pickup, bool mergable, Item.ItemType type)
        {
            Item item = (Item)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(Item));
            object[] fields = { "itemName", name, "examineText", examineText, "icon", Tex("icon_" + name), "grayIcon", Tex("icon_" + name + "_gray"),
                "isMergable", mergable, "pickupType", pickup, "itemType", type,
                "attachables", new List<GameObject>(), "childObjects", new List<GameObject>() };
            for (int i = 0; i < fields.Length; i += 2) Set(item, (string)fields[i], fields[i + 1]);
            return item;
        }

        static ItemContainer Holds(GameObject go, Item item)
        {
            return Add<ItemContainer>(go, "item", item);
        }

        static GameObject Spawn(string name, GameObject room, float x, float z)
        {
            GameObject go = Obj(name, room, x, 1, z);
            Mesh(go);
            go.AddComponent<SpawnPoint>();
            return go;
        }

        static GameObject Zone(string name, GameObject parent, float x, float y, float z, float size)
        {
            GameObject go = Obj(name, parent, x, y, z);
            Box(go, size, size, size, true);
            go.layer = IgnoreRaycast;
            return go;
        }

        static HeadLookController Head(GameObject go, Transform first, Transform last)
        {
            BendingSegment segment = new BendingSegment();
            segment.firstTransform = first;
            segment.lastTransform = last;
            return Add<HeadLookController>(go, "rootNode", go.transform, "segments", new BendingSegment[] { segment });
        }

        static WorldParts World()
        {
            WorldParts w = new WorldParts();
            GameObject level = Obj("Level", null, 0, 0, 0);
            w.Level = Add<Level>(level);
            GameObject inside = Obj("1. RoomInside", level, 0, 0, 0);
            GameObject outside = Obj("2. RoomOutside", level, 60, 0, 0);
            Room roomIn = Add<Room>(inside), roomOut = Add<Room>(outside);
            Set(w.Level, "initialRoom", roomIn);
            Prop("FloorInside", inside, 0, -0.05f, 0, 20, 0.1f, 20);
            Prop("FloorOutside", outside, 60, -0.05f, 0, 20, 0.1f, 20);
            Obj("SpotInside", inside, -4, 0, -4);
            Obj("SpotBehindCrate", inside, 5, 0, 6);
            Prop("Crate", inside, 4, -0.5f, 3, 3, 3, 1);

            // Cameras stay outside the level, which the intro hides.
            GameObject cams = Obj("Cameras", null, 0, 0, 0);
            Camera main = Cam("MainCamera", cams, new Vector3(0, 14, -16), new Vector3(0, 0, 1), true);
            main.gameObject.tag = "MainCamera";
            main.gameObject.AddComponent<AudioListener>();
            Camera outsideCam = Cam("OutsideCamera", cams, new Vector3(60, 14, -16), new Vector3(60, 0, 1), false);
            Camera cornerCam = Cam("CornerCamera", cams, new Vector3(62, 8, -4), new Vector3(66, 0, 6), false);

            // The player, in the level but in no room: tag "Player", layer 20 (InputManager and
            // PlayerMovement rays skip it).
            GameObject p = Obj("Player", level, 0, 1, -2);
            p.tag = "Player";
            GameObject spine = Obj("Spine", p, 0, 1.2f, -2), neck = Obj("Neck", spine, 0, 1.6f, -2), head = Obj("Head", neck, 0, 1.8f, -2);
            GameObject forward = Obj("OriginalForward", p, 0, 1.8f, 0);
            GameObject leftFoot = Obj("LeftFoot", p, -0.2f, 0, -2), rightFoot = Obj("RightFoot", p, 0.2f, 0, -2);
            Mesh(p);
            CapsuleCollider capsule = p.AddComponent<CapsuleCollider>();
            capsule.height = 2;
            capsule.radius = 0.5f;
            p.AddComponent<NavMeshAgent>().speed = 6;
            // The walk clip's footstep curves (FootstepTrigger plays a step when one rises).
            Animator walk = p.AddComponent<Animator>();
            walk.AddCurve("LeftFootstepTrigger", "Walk", 0.6f, 0.1f);
            walk.AddCurve("RightFootstepTrigger", "Walk", 0.6f, 0.4f);
            w.Player = Add<Player>(p);
            Add<Inventory>(p, "capacity", 8);
            GameObject marker = Obj("TapMarker", null, 0, -100, 0);
            Mesh(marker);
            Add<PlayerMovement>(p, "tapTargetIndicatorPrefab", EngineHost.Prefab(marker), "tapTargetIndicatorLifetime", 1f, "playerMovementSpeed", 4f);
            List<PlayerAnimator.DurationAnimation> durations = new List<PlayerAnimator.DurationAnimation>();
            foreach (PlayerAnimator.PlayerAnimation a in new[] { PlayerAnimator.PlayerAnimation.LowPickUp, PlayerAnimator.PlayerAnimation.MedPickUp,
                PlayerAnimator.PlayerAnimation.HighPickUp, PlayerAnimator.PlayerAnimation.OpenDoor })
            {
                PlayerAnimator.DurationAnimation d = new PlayerAnimator.DurationAnimation();
                d.type = a;
                d.animationDuration = 1;
                durations.Add(d);
            }
            Add<PlayerAnimator>(p, "durations", durations);
            ImportantBodyParts parts = new ImportantBodyParts();
            parts.spine = spine;
            parts.neck = neck;
            parts.head = head;
            Head(p, spine.transform, head.transform);
            Add<PlayerLookScript>(p, "bodyParts", parts, "originalForward", forward);
            Add<FootstepTrigger>(p, "leftFoot", leftFoot.transform, "rightFoot", rightFoot.transform,
                "leftFootClipNames", L("footstep_left"), "rightFootClipNames", L("footstep_right"));
            Layer(p, PlayerLayer);

            w.Ending = Obj("Ending", null, 60, 0, 15);
            w.Final = Add<FinalEvent>(w.Ending);
            GameObject spawnIn = Spawn("SpawnInside", inside, 0, 7), spawnOut = Spawn("SpawnOutside", outside, 60, -7);
            Door toOutside = Inside(w, inside, roomOut, spawnOut, outsideCam);
            GameObject back = Thing<BaseInteractible>("DoorToInside", outside, 60, 1.5f, -9.8f, 2, 3, 0.2f);
            Door toInside = Add<Door>(back, "roomOnEnter", roomIn, "spawnOnEnter", spawnIn, "cameraOnEnter", main);
            Actions(back, "onInteractActions", Act(Add<EnterDoor>(back)));
            Set(roomIn, "doors", new Door[] { toOutside });
            Set(roomOut, "doors", new Door[] { toInside });
            // The beaver shows (and starts walking) when the player first goes out: MoveYoAssScript
            // starts its walk in Start, which a hidden room would cut short.
            GameObject beaver = Outside(w, outside, outsideCam, cornerCam);
            ((List<Action>)Get(toOutside.GetComponent<Interactable>(), "onInteractActions"))[0].Add(Add<ActivateObject>(toOutside.gameObject, "activateObject", true, "go", beaver));
            Ending(w, inside);
            return w;
        }

        /// <summary>
        /// The items: the key, jar and photo are picked up or given; the jar and the foam merge
        /// into jar_foam (each lists the other as attachable, so either can be dropped on the
        /// other). Items not lying in the world are held by objects under "Items".
        /// </summary>
        static void Items(WorldParts w, GameObject key, GameObject jar)
        {
            GameObject items = Obj("Items", null, 0, -50, 0);
            GameObject foam = Obj("FoamItem", items, 0, -50, 0), jarFoam = Obj("JarFoamItem", items, 0, -50, 0);
            w.Jar = Holds(jar, NewItem("jar", "jar_examine", Item.ItemPickUpType.Med, true, Item.ItemType.PICKABLE));
            w.Foam = Holds(foam, NewItem("foam", "foam_examine", Item.ItemPickUpType.High, true, Item.ItemType.PICKABLE));
            w.Jar.Item.Children.Add(jar);
            w.Jar.Item.Attachables.Add(foam);
            w.Foam.Item.Children.Add(foam);
            w.Foam.Item.Attachables.Add(jar);
            w.JarFoam = Holds(jarFoam, NewItem("jar_foam", "jar_foam_examine", Item.ItemPickUpType.Med, false, Item.ItemType.COMPOSITE));
            w.JarFoam.Item.Children.AddRange(new[] { jar, foam });
            w.Key = Holds(key, NewItem("key", "key_examine", Item.ItemPickUpType.Low, false, Item.ItemType.PICKABLE));
            w.Photo = Holds(Obj("PhotoItem", items, 0, -50, 0), NewItem("RabbitPicture", "photo_examine", Item.ItemPickUpType.Med, false, Item.ItemType.PICKABLE));
            w.Note = Holds(Obj("NoteItem", items, 0, -50, 0), NewItem("suicideNote", "note_examine", Item.ItemPickUpType.Low, false, Item.ItemType.PICKABLE));
            Add<ItemMerger>(items, "allCompositeItems", L(jarFoam), "allSimpleItems", L(key, jar, foam, w.Photo.gameObject));
        }

        /// <summary>
        /// Room 1: things to examine (Painting, Window), to interact with on arrival (Lamp, Album,
        /// Cupboard), to pick up (Key with bubbles, Jar, Box with the foam), the turtle, the sounds,
        /// and the locked door that takes the key.
        /// </summary>
        static Door Inside(WorldParts w, GameObject room, Room next, GameObject spawn, Camera nextCam)
        {
            GameObject note = Obj("NoteNode", null, 0, -100, 0);
            note.AddComponent<NodeContainer>();
            Label("Text", note, new Vector3(0, -100, 0), "");
            GameObject picNote = Obj("NotePicNode", null, 0, -100, 0);
            picNote.AddComponent<NodeContainer>();
            Label("Text", picNote, new Vector3(10, -100, 0), "");
            Mesh(Obj("Pic", picNote, -10, -100, 0));
            Layer(EngineHost.Prefab(note), GuiLayer);
            Layer(EngineHost.Prefab(picNote), GuiLayer);

            GameObject painting = Thing<BaseInteractible>("Painting", room, -6, 2, 9.5f, 2, 1.5f, 0.2f);
            Actions(painting, "onExamineActions", Act(Add<GUITextExamine>(painting, "text", "painting_examine", "clipName", ""),
                Add<NotebookNote>(painting, "textID", "clue_painting", "nodeContainer", note)));
            GameObject window = Thing<BaseInteractible>("Window", room, 4, 2.5f, 9.9f, 2, 2, 0.2f);
            Actions(window, "onExamineActions", Act(Add<GUITextExamineAndAction>(window, "text", "window_examine", "clipName", "", "player", w.Player,
                "action", Act(Add<NotebookNotePic>(window, "textID", "clue_window", "tex", Tex("clue_window"), "nodeContainer", picNote)))));

            // Eight notes at once fill the clue page, so the notebook makes a new one.
            GameObject shelf = Thing<BaseInteractible>("Bookshelf", room, -9, 1.5f, 8, 1.5f, 3, 0.6f);
            List<Action> books = Acts(Act(Add<GUITextExamine>(shelf, "text", "bookshelf_examine", "clipName", "")));
            for (int i = 1; i <= 8; i++) books.Add(Act(Add<NotebookNote>(shelf, "textID", "clue_book_" + i, "nodeContainer", note)));
            Set(shelf.GetComponent<Interactable>(), "onExamineActions", books);

            GameObject lamp = Thing<BaseInteractible>("Lamp", room, -8, 1, 4, 0.6f, 2, 0.6f);
            GameObject light = Obj("LampLight", lamp, -8, 2.2f, 4), glow = Obj("LampGlow", lamp, -8, 2.2f, 4);
            Mesh(light);
            Mesh(glow);
            GameObject radio = Obj("Radio", room, -8, 1, 4);
            TriggeredExternally radioDone = Add<TriggeredExternally>(radio, "triggeredActions", Acts(Act(Add<ConsoleLog>(radio, "text", "The radio song ended."),
                Add<PlayRandomSound>(radio, "clipNames", L("stinger_bass_01", "stinger_piano_02"), "soundGroup", SoundGroup.GROUP.Stinger))));
            Add<AreaSound>(radio, "audioClipName", "radio_song", "loadRadius", 6f, "activateRadius", 4f, "triggeredOnDone", radioDone, "FadeLength", 2f);
            GameObject ambience = Obj("AmbienceInside", room, 0, 1, 0);
            RandomSound stinger = Add<RandomSound>(Obj("Stinger", room, 2, 1, 2), "audioClipName", "stinger_bass_01", "loadRadius", 10f, "activateRadius", 8f,
                "audioClipNames", L("stinger_bass_01", "stinger_piano_02"), "playOnEnterPlayRadius", true, "mode", RandomSound.RandomMode.Once);
            BasicSound ambienceSound = Add<AmbienceSound>(ambience, "audioClipName", "ambience_inside", "loadRadius", 30f, "activateRadius", 25f, "FadeLength", 2f,
                "soundGroups", L(SoundGroup.GROUP.Ambience), "ambienceAreaGroup", SoundGroup.GROUP.Ambience_Reception, "stingerSound", stinger);
            Add<TapSound>(Obj("TapSound", room, 0, 0, 0), "audioClipName", "tap_floor", "loadRadius", 0f, "activateRadius", 0f);
            Actions(lamp, "onInteractActions", Act(Add<IsActivatedInHierarchy>(light), Add<DeactivateObject>(lamp, "go", light, "deactivateObject", true),
                Add<GlobalEventTriggered>(lamp, "eventToTrigger", InformationManager.InformationEvent.TurtleClicked),
                Add<PlayFeedbackSound>(lamp, "clipName", "lamp_switch"), Add<ChangeAmbienceSound>(lamp, "soundObject", ambienceSound, "clipName", "ambience_dark")));
            Add<UpdatedTrigger>(lamp, "triggeredActions", Acts(Act(Add<HaveTriggeredEvent>(lamp, "eventThatTriggers", InformationManager.InformationEvent.TurtleClicked),
                Add<IsActivatedInHierarchy>(glow), Add<DeactivateObject>(glow, "go", glow, "deactivateObject", true))));

            GameObject album = Thing<BaseInteractible>("Album", room, 7, 0.6f, 5, 1, 0.3f, 1);
            Add<HighlightObject>(album);
            Actions(album, "onInteractActions", Act(Add<NotebookNoteMainStory>(album), Add<FinalPicture>(album, "delay", 1f)));

            GameObject key = Thing<BubbleInteractable>("Key", room, 3, 0.2f, -5, 0.5f, 0.4f, 0.5f,
                "choice1", BubbleOptions.BubbleChoice.PICK, "choice2", BubbleOptions.BubbleChoice.EXAMINE);
            Add<HighlightObject>(key);
            Actions(key, "onInteractActions", Act(Add<PickUp>(key)));
            GameObject jar = Thing<BaseInteractible>("Jar", room, -3, 0.3f, -6, 0.5f, 0.6f, 0.5f);
            Actions(jar, "onInteractActions", Act(Add<PickUp>(jar)));
            Items(w, key, jar);
            GameObject box = Thing<BaseInteractible>("Box", room, 6, 0.5f, -6, 1, 1, 1);
            Actions(box, "onInteractActions", Act(Add<HaveNotTriggeredEvent>(box, "eventThatTriggers", InformationManager.InformationEvent.PickedUpFeathersAndClue),
                Add<GlobalEventTriggered>(box, "eventToTrigger", InformationManager.InformationEvent.PickedUpFeathersAndClue), Add<PickUpExternal>(box, "itemToPick", w.Foam)));
            GameObject drawer = Thing<BaseInteractible>("Drawer", room, -2, 0.5f, 9, 1.5f, 1, 0.6f);
            Actions(drawer, "onInteractActions", Act(Add<HaveNotTriggeredEvent>(drawer, "eventThatTriggers", InformationManager.InformationEvent.HasDrugs),
                Add<GlobalEventTriggered>(drawer, "eventToTrigger", InformationManager.InformationEvent.HasDrugs), Add<GiveItemWithCoroutine>(drawer, "itemToGive", w.Note)));
            GameObject watcher = Obj("PickupWatcher", room, 0, 0, 0);
            Add<TriggeredByPickingUpObjects>(watcher, "triggeredActions", Acts(Act(Add<ObjectInInventory>(watcher, "chosenItem", w.Jar),
                Add<ObjectInInventory>(watcher, "chosenItem", w.Foam), Add<ConsoleLog>(watcher, "text", "Jar and foam: they could go together."))));

            GameObject door = Thing<BaseInteractible>("DoorToOutside", room, 0, 1.5f, 9.8f, 2, 3, 0.2f);
            Door d = Add<Door>(door, "roomOnEnter", next, "spawnOnEnter", spawn, "cameraOnEnter", nextCam, "isLocked", true);
            GameObject check = Obj("KeyCheck", Obj("KeyUse", door, 0, 1.5f, 9.8f), 0, 1.5f, 9.8f);
            Actions(door, "onDragEndedActions", Act(Add<PlayerWalksTowards>(door)));
            Actions(door, "onInteractActions",
                Act(Add<NoItemSelected>(door), Add<DoorIsUnlocked>(door), Add<EnterDoor>(door)),
                Act(Add<NoItemSelected>(door), Add<DoorIsLocked>(door), Add<GUITextExamine>(door, "text", "door_locked", "clipName", "")),
                Act(Add<IsUsedItemCorrect>(check, "item", w.Key), Add<UseItem>(check), Add<UnlockDoor>(check),
                    Add<GUITextExamine>(check, "text", "door_unlocked", "clipName", "")),
                Act(Add<IsUsedItemNotCorrect>(door, "item", w.Key), Add<HasItem>(door), Add<DeselectItem>(door), Add<RestoreIcon>(door)));
            Cupboard(w, room, radioDone);
            Turtle(w, room, d);
            return d;
        }

        /// <summary>
        /// The cupboard opens once the painting's clue is in the notebook, running the scene events.
        /// </summary>
        static void Cupboard(WorldParts w, GameObject room, TriggeredExternally radioDone)
        {
            GameObject c = Thing<BaseInteractible>("Cupboard", room, 8, 1.5f, 8, 2, 3, 1);
            GameObject closed = Obj("CupboardClosed", c, 8, 1.5f, 8), open = Obj("CupboardOpen", c, 8, 1.5f, 8);
            GameObject cobweb = Obj("Cobweb", c, 8, 3, 7.4f), vase = Obj("Vase", c, 8, 3.2f, 8);
            Mesh(closed);
            Mesh(open);
            open.SetActive(false);
            Mesh(cobweb);
            Mesh(vase);
            GameObject note = Thing<BaseInteractible>("Note", c, 8, 1, 7.4f, 0.5f, 0.1f, 0.5f);
            note.collider.enabled = false;
            note.renderer.enabled = false;
            Actions(note, "onExamineActions", Act(Add<ImageExamine>(note, "item", w.Note.gameObject), Add<GUITextExamine>(note, "text", "note_examine", "clipName", "")));
            AnimationClip clip = new AnimationClip();
            clip.name = "cupboard_open";
            Animation animation = c.AddComponent<Animation>();
            animation.clip = clip;
            animation.AddClip(clip, clip.name);
            GameObject mouse = Obj("Mouse", null, 7, 0.2f, 6.5f);
            Mesh(mouse);
            InformationManager.InformationEvent opened = InformationManager.InformationEvent.ClueThreeRetrieved;
            Actions(c, "onInteractActions",
                Act(Add<HaveTriggeredEvent>(c, "eventThatTriggers", opened), Add<ConsoleLog>(c, "text", "The cupboard is open.")),
                Act(Add<IsClueCollected>(c, "textId", "clue_painting"), Add<HaveNotTriggeredEvent>(c, "eventThatTriggers", opened),
                    Add<GlobalEventTriggered>(c, "eventToTrigger", opened), Add<ChangeModel>(c, "defaultModel", closed, "newModel", open),
                    Add<ChangeTexture>(c, "changeToTexture", Tex("cupboard_open"), "renderer", c.renderer),
                    Add<ReplaceTexture>(c, "replacement", Tex("vase_broken"), "toReplace", vase),
                    Add<ChangeObjectPlacement>(c, "gameObjectTransform", vase.transform, "toPosition", new Vector3(6.5f, 0.3f, 8), "toRotation", new Vector3(0, 0, 90)),
                    Add<PlayAnimation>(c, "animation", animation), Add<TriggerAnimation>(c, "animator", c.AddComponent<Animator>(), "triggerToStart", "Open"),
                    Add<AddPrefab>(c, "prefab", EngineHost.Prefab(mouse), "addToTransform", room.transform), Add<DeleteObject>(c, "deletedObject", cobweb),
                    Add<EnableObject>(c, "collider", note.collider, "renderer", note.renderer), Add<DeleteAction>(c, "trigger", radioDone, "actionIndex", 0),
                    Add<ConsoleLog>(c, "text", "The cupboard opened.")),
                Act(Add<HaveNotTriggeredEvent>(c, "eventThatTriggers", opened), Add<GUITextExamine>(c, "text", "cupboard_locked", "clipName", "")));
        }

        /// <summary>
        /// The turtle: bubbles (talk, examine), its dialogue camera with StartDialog, head look with
        /// a view cone; it takes the jar with foam or the photo.
        /// </summary>
        static void Turtle(WorldParts w, GameObject room, Door door)
        {
            GameObject t = Thing<BubbleInteractable>("Turtle", room, -5, 0.5f, 0, 1, 1, 1,
                "choice1", BubbleOptions.BubbleChoice.TALK, "choice2", BubbleOptions.BubbleChoice.EXAMINE);
            w.Turtle = Add<NPC>(t, "currentDialogue", DialogueTree.Dialogue.Turtle_Dialogue_1, "npcColor", Color.green);
            DialogueAnimator animator = Add<DialogueAnimator>(t);
            GameObject head = Obj("TurtleHead", t, -5, 1, -0.5f), forward = Obj("TurtleForward", t, -5, 1, -2.5f);
            ImportantTargetParts parts = new ImportantTargetParts();
            parts.originalForward = forward;
            parts.headForLook = head;
            parts.root = t;
            parts.randomPointsAttached = new[] { Obj("TurtleLook1", t, -7, 1, -2), Obj("TurtleLook2", t, -3, 1, -2) };
            parts.randomPointsWorld = new GameObject[0];
            Head(t, head.transform, head.transform);
            Add<HeadLookAt>(t, "targetParts", parts);
            GameObject cone = Zone("TurtleViewCone", t, -5, 2.6f, -3, 5);
            Add<ViewConeScript>(cone, "parent", t);

            w.TurtleEvents = Obj("TurtleEvents", t, -5, 0, 0);
            TriggeredExternally done = Add<TriggeredExternally>(w.TurtleEvents);
            Camera cam = Cam("TurtleCamera", t, new Vector3(-3, 2, -3), new Vector3(-5, 1, 0), false);
            Actions(t, "onInteractActions", Act(Add<StartDialog>(cam.gameObject, "dialogueAnimator", animator, "triggeredWhenDone", done)));
            Actions(t, "onDragEndedActions",
                Act(Add<IsUsedItemsCorrect>(t, "items", L(w.JarFoam, w.Photo)), Add<UseItem>(t),
                    Add<GUITextExamine>(t, "text", "turtle_thanks", "clipName", ""), Add<NotebookNoteMainStorySpecific>(t, "pictureNumber", 1)),
                Act(Add<HasItem>(t), Add<DeselectItemNoSound>(t), Add<RestoreIcon>(t)));
            Set(done, "triggeredActions", Acts(
                Act(Add<IsLastDialogueEqual>(w.TurtleEvents, "toThisDialogue", DialogueTree.Dialogue.Turtle_Dialogue_1),
                    Add<GlobalEventTriggered>(w.TurtleEvents, "eventToTrigger", InformationManager.InformationEvent.TalkedToTurtleD1),
                    Add<UnlockExternalDoor>(w.TurtleEvents, "doorToUnlock", door)),
                Act(Add<IsLastDialogueEqual>(w.TurtleEvents, "toThisDialogue", DialogueTree.Dialogue.Turtle_Dialogue_3),
                    w.Final)));
        }

        /// <summary>
        /// Room 2: the door back, the beaver walking its two paths, two camera zones, a
        /// flickering sign.
        /// </summary>
        static GameObject Outside(WorldParts w, GameObject room, Camera outsideCam, Camera cornerCam)
        {
            GameObject beaver = Obj("Beaver", room, 55, 0.5f, 4);
            Mesh(beaver);
            beaver.AddComponent<SphereCollider>().radius = 0.8f;
            List<GameObject> nodes = new List<GameObject>();
            float[] xz = { 55, 4, 58, 7, 64, 4, 58, 1 };
            for (int i = 0; i < 4; i++) nodes.Add(Obj("BeaverNode" + (i + 1), room, xz[2 * i], 0.5f, xz[2 * i + 1]));
            Add<MoveYoAssScript>(beaver, "beaverPaths", L(Path("CounterToClock", nodes[0], nodes[1], nodes[2]), Path("ClockToCounter", nodes[2], nodes[3], nodes[0])));
            Add<BeaverSpecificMoveStates>(beaver, "currBeaverPath", BeaverPaths.CounterToClock, "dialogueAnimator", Add<DialogueAnimator>(beaver),
                "counterToClockAction", Act(Add<BeaverWalksFromTo>(beaver, "beaver", beaver, "selectYourPath", BeaverPaths.ClockToCounter)),
                "clockToCounterAction", Act(Add<ConsoleLog>(beaver, "text", "The beaver is back.")));
            beaver.SetActive(false);

            Add<MovingCamera>(cornerCam.gameObject, "player", w.Player.transform, "distance", 8f, "distanceAxis", 2, "movingAxis", 1, "smoothTime", 0.3f);
            Add<CameraTriggerZone>(Zone("CornerZone", room, 67, 1, 6, 4), "toSwitch", cornerCam);
            Add<CameraTriggerZone>(Zone("YardZone", room, 54, 1, -3, 4), "toSwitch", outsideCam);

            GameObject sign = Obj("FlickeringSign", room, 52, 3, 9.5f), signLight = Obj("SignLight", sign, 52, 3, 9.4f);
            Mesh(sign);
            Mesh(signLight);
            Add<FlickeringObject>(sign, "childToFlicker", signLight);
            Obj("SpotCorner", room, 67, 0, 6);
            Obj("SpotYard", room, 54, 0, -3);
            GameObject enter = Obj("OnEnable", room, 60, 0, 0);
            Add<OnEnable>(enter, "onEnableActions", Acts(Act(Add<ConsoleLog>(enter, "text", "Outside."))));
            return beaver;
        }

        static MoveYoAssScript.Path Path(string name, params GameObject[] nodes)
        {
            MoveYoAssScript.Path path = new MoveYoAssScript.Path();
            path.pathName = name;
            path.nodes = L(nodes);
            return path;
        }

        /// <summary>
        /// The ending (FinalEvent after the turtle's last conversation): three camera steps with
        /// the flash, the beaver's fade, the molotov and fires, the car window, lights off and the
        /// final pictures, then the credits. Kept outside the rooms so it runs from either.
        /// </summary>
        static void Ending(WorldParts w, GameObject inside)
        {
            GameObject e = w.Ending;
            Camera cam1 = Cam("FinalCamera1", e, new Vector3(60, 6, 0), new Vector3(64, 0, 12), false);
            Camera cam2 = Cam("FinalCamera2", e, new Vector3(66, 4, 6), new Vector3(64, 1, 12), false);
            Camera cam3 = Cam("FinalCamera3", e, new Vector3(60, 2, 16), new Vector3(60, 2, 20), false);

            GameObject car = Prop("Car", e, 64, 0.75f, 12, 3, 1.5f, 1.5f);
            GameObject carWindow = Obj("CarWindow", car, 64, 1.3f, 11.2f);
            Box(carWindow, 1, 0.5f, 0.2f, true);
            carWindow.layer = IgnoreRaycast;
            GameObject shards = Obj("GlassShards", null, 0, -100, 0);
            Mesh(shards);
            shards.AddComponent<DelayKillSelf>();

            GameObject molotov = Obj("Molotov", e, 56, 1, 6);
            molotov.AddComponent<SphereCollider>().isTrigger = true;
            molotov.layer = IgnoreRaycast;
            GameObject bottle = Obj("Bottle", molotov, 56, 1, 6), windowParticles = Obj("WindowParticles", car, 64, 1.3f, 11.2f);
            Mesh(bottle);
            Mesh(windowParticles);
            windowParticles.AddComponent<DelayKillSelf>();
            windowParticles.SetActive(false);
            Add<MoveYoAssScript>(molotov, "enableMoveAtStart", false, "beaverPaths",
                L(Path("Throw", Obj("MolotovNode1", e, 56, 1, 6), Obj("MolotovNode2", e, 60, 4, 9), Obj("MolotovNode3", e, 64, 1.3f, 11.2f))));
            Add<MolotovSpecificMoveScript>(molotov, "bottle", bottle, "windowParticles", windowParticles);

            GameObject wall = Obj("BurningWall", e, 68, 1.5f, 12), floor = Obj("BurningFloor", e, 64, 0, 12), particles = Obj("FireParticles", e, 64, 1, 12);
            Mesh(wall);
            Mesh(floor);
            Mesh(particles);
            particles.SetActive(false);
            Add<FireWallLerp>(wall, "canPlay", false);
            Add<FireWallLerp>(floor, "canPlay", false);
            List<GameObject> fires = new List<GameObject>();
            for (int i = 1; i <= 2; i++)
            {
                GameObject fire = Pic("Fire" + i, e, new Vector3(62 + 3 * i, 1, 12), "fire");
                fire.AddComponent<Animator>();
                Add<FireAnimator>(fire, "lengthOfEachAnimation", L(1f, 1f, 1f, 1f, 1f), "gizmoSprites", L(S("fire")));
                fire.AddComponent<FireGroupScript>();
                fire.SetActive(false);
                fires.Add(fire);
            }

            GameObject monologue = Obj("Monologue15", e, 60, 0, 15);
            PlayDialogueSound story = Add<PlayDialogueSound>(monologue, "clipName", "story_monologue_15", "showTextInGUI", true, "important", true);
            monologue.SetActive(false);
            GameObject ticking = Obj("TickingSound", e, 60, 0, 15);
            GameObject[] pictures = new GameObject[3];
            for (int i = 0; i < 3; i++) pictures[i] = Hidden(Pic("FinalPicture" + (i + 1), e, new Vector3(60, 2, 20 - 0.1f * i), "final_picture_" + (i + 1)));
            Add<PaperFireAnimator>(pictures[1], "canPlay", false, "speed", 1f);

            Set(w.Final, "finalSequence", L(
                Step(cam1, 3, L<GameEvent>(Add<CameraFlash>(e), Add<BeaverFadeInFadeOut>(e, "activateDialog", Act(Add<ConsoleLog>(e, "text", "The beaver fades.")),
                    "tickingSound", Add<AudioSource>(ticking, "clip", Resources.Load("ticking", typeof(AudioClip)), "loop", true, "playOnAwake", false), "player", w.Player)), L<GameEvent>()),
                Step(cam2, 5, L<GameEvent>(Add<DispenseMolotovScript>(e, "molotov", molotov, "WallsToBurn", L(wall), "FloorToBurn", floor,
                    "ParticlesToEnable", particles, "FiresToStart", fires),
                    Add<BreakCarWindow>(e, "particleParentSpawnPoint", carWindow, "shatterGlassParticlesPrafab", EngineHost.Prefab(shards))),
                    L<GameEvent>(Add<SwitchOffLights>(e, "playStoryMonologue15", story,
                        "triggeredOnDone", Add<TriggeredExternally>(e, "triggeredActions", Acts(Act(Add<ConsoleLog>(e, "text", "The lights are off."))))))),
                Step(cam3, 6, L<GameEvent>(Add<FinalCamTransitionSprites>(e, "f1rst", pictures[0], "second", pictures[1], "third", pictures[2],
                    "parrotRoomToDisable", inside, "f1rstFadeSpeed", 0.5f, "waitAfterF1rstFade", 0.2f)), L<GameEvent>())));
        }

        static FinalEvent.FinalEventStep Step(Camera cam, float duration, List<GameEvent> atBeginning, List<GameEvent> atEnd)
        {
            FinalEvent.FinalEventStep step = new FinalEvent.FinalEventStep();
            step.cameraInStep = cam;
            step.duration = duration;
            step.extraEventsAtBeginning = atBeginning;
            step.extraEventsAtEnd = atEnd;
            return step;
        }
    }
}
