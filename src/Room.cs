///<Summary>

/// Room script
/// Initializes doors, enabling and disabling rooms
/// Triggers OnEnterRoom when it is enabled

///</Summary>
using UnityEngine;
using System.Collections;

public class Room : MonoBehaviour 
{
    [SerializeField]
    private Door[] doors;
    [SerializeField]
        private ItemContainer[] items;
    private Level level;

    public void Initialize(Player p, Level l) 
    {
        level = l;
        foreach (Door d in doors) d.Initialize(this);
        // Rooms start hidden until Enter shows them.
        gameObject.SetActive(false);
    }

    public void Enter() 
    {
        gameObject.SetActive(true);
        // The event is null when nothing has subscribed.
        if (level.OnEnterRoom != null) level.OnEnterRoom(this);
    }

    public void PlayEnterSound()
    {
        SoundManager.Instance.PlayClip("door_close");
        // Runs on this room, so if Exit hides the room before 0.8 seconds pass, the coroutine
        // stops and world touch is never turned back on.
        StartCoroutine(fixMoonwalk(0.8f));
    }

    private IEnumerator fixMoonwalk(float time)
    {
        yield return new WaitForSeconds(time);  //prevents the ppl from moonwalking when a room is entered.
        Singleton<InputManager>.Instance.onWorldTouchEnabled = true;
    }

    public void Exit() 
    {
        gameObject.SetActive(false);
    }
}
