/*
 * Ties a door to the room, spawn object and camera used on entering, plus a lock flag and the room
 * it belongs to.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    [SerializeField]
	public Room roomOnEnter;
	[SerializeField]
	public GameObject spawnOnEnter;
	[SerializeField]
	public Camera cameraOnEnter;

    private Room ownRoom;
    public Room OwnRoom
    {
        get
        {
            // With no room set by Initialize, looks up the scene object named "2. RoomOutside"
            // once and caches its Room.
            if (ownRoom == null)
            {
                ownRoom = GameObject.Find("2. RoomOutside").GetComponent<Room>();
            }
            return ownRoom;
        }
        private set { ownRoom = value; }
    }

    [SerializeField]
    private bool isLocked;

    public bool IsLocked
    {
        get
        {
            return isLocked;
        }
        set { isLocked = value; }
    }

    public void Initialize(Room room)
    {
        OwnRoom = room;
    }
}
