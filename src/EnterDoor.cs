using UnityEngine;

/// <summary>
/// Opens a door: plays the animation under a fade, then moves the player and camera into the new
/// room.
/// </summary>
public class EnterDoor : GameEvent
{
    private Player player;
    private Door door;
    private FadeInOutGUI fadeinscreen;

    public override void Execute(Action.ActionData data)
    {
        player = null;
        // Missing keys are only logged; a null player or object throws below.
        if (data.ContainsKey("player"))
        {
            player = data.Get("player") as Player;
        }
        else
        {
            Debug.LogError("GameObject missing from action");
        }
        GameObject go = null;
        if (data.ContainsKey("gameobject"))
        {
            go = data.Get("gameobject") as GameObject;
        }
        else
        {
            Debug.LogError("GameObject missing from action");
        }
        door = go.GetComponent<Door>();
        SoundManager.Instance.PlayClip("door_open", SoundGroup.GROUP.Other, null);
        // World taps stay off; this class never turns them back on.
        InputManager.Instance.onWorldTouchEnabled = false;
        SoundManager.Instance.StopClips(SoundGroup.GROUP.Dialogue);
        SoundManager.Instance.StopClips(SoundGroup.GROUP.Ambience);

        // Enter the door's logic room. Usually this is the room you're entering, so just do it!
        door.roomOnEnter.Enter();

        player.StartAnimation(PlayerAnimator.PlayerAnimation.OpenDoor);
        // The rest runs when the door animation ends; the handler removes itself so it runs once.
        player.OnAnimationEnded += OnAnimationEnded;

        // Fades to black during the door animation so the teleport is hidden.
        GUIManager.Instance.FadeInOutGUI.FadeIn(Color.black, 3);
    }

    private void OnAnimationEnded(PlayerAnimator.PlayerAnimation anim)
    {
        // Removed first, before any other work in this handler.
        player.OnAnimationEnded -= OnAnimationEnded;

        if (player != null && door != null)
        {
            // Analytics tracking for entering rooms
            GameAnalyticsManager.Instance.EnterRoom(player, door);
        }

        // The old room is exited only after this teleport.
        player.Teleport(door.spawnOnEnter.transform.position, door.spawnOnEnter.transform.rotation);

        CameraManager.Instance.SwitchCamera(door.cameraOnEnter);

        GUIManager.Instance.FadeInOutGUI.FadeOut();

        // Exit the last logic room, which used to be this room. We deferred this from earlier, since we needed it for teleporting.
        door.OwnRoom.Exit();

        // Play enter sound for the door's logic room, which is our new room
        door.roomOnEnter.PlayEnterSound();

        if (player != null && door != null)
        {
            GameAnalyticsManager.Instance.ExitRoom(player, door);
        }
    }
}
