/*
 * Sets up a level's scene in one pass. Dialogue, sounds and rooms are initialized with the player
 * before the player itself, then highlight objects are subscribed to player position updates and
 * the starting room is entered. CurrentRoom is set only by the OnEnterRoom handler.
 */
using UnityEngine;
using System;

public class Level : MonoBehaviour {
	[SerializeField()]
	private Room initialRoom;
	[SerializeField()]
	private DialogueGUI dialogueGUI;
	
	public Room CurrentRoom { get; private set; }
	private Player player;
	
	public void Initialize(){
        // FindObjectsOfType returns only active objects, so inactive highlight objects, rooms or
        // sounds get no setup here.
        HighlightObject[] highlightObjects = FindObjectsOfType( typeof(HighlightObject) ) as HighlightObject[];
        Room[] rooms = FindObjectsOfType(typeof(Room)) as Room[];

        player = FindObjectOfType(typeof(Player)) as Player;
        dialogueGUI.Initialize();

        BasicSound[] bs = FindObjectsOfType(typeof(BasicSound)) as BasicSound[];
        foreach( BasicSound b in bs ){
			b.Initialize(player);
		}

        foreach (Room r in rooms) {
        	r.Initialize(player, this);
		}

	    player.Initialize();

	    foreach (HighlightObject h in highlightObjects) {
	    	// Taken off first, so one that the object's OnEnable added is not held twice.
	    	player.OnPlayerPositionUpdate -= h.PlayerPositionUpdate;
	    	player.OnPlayerPositionUpdate += h.PlayerPositionUpdate;
	    }

	    // Attached before entering the initial room, so an OnEnterRoom raised by that entry sets
	    // CurrentRoom.
	    OnEnterRoom += OnEnterRoomHandler;

		initialRoom.Enter ();
	}
	
	public System.Action<Room> OnEnterRoom;
	
	void OnEnterRoomHandler (Room newRoom)
	{
		CurrentRoom = newRoom;
	}
	
	public void SetInactive(){
	    this.gameObject.SetActive(false);
	}
	
	public void SetActive(){
	    this.gameObject.SetActive(true);
	}
}
