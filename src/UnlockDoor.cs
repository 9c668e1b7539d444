/*
 * Unlocks the Door component on the game object from the action data; a missing gameobject entry
 * is logged first.
 */
using UnityEngine;

public class UnlockDoor : GameEvent {
	public override void Execute (Action.ActionData data) {
        GameObject gObject = null;
        if (data.ContainsKey("gameobject")) {
            gObject = data.Get("gameobject") as GameObject;
        }
        else {
            Debug.LogError("GameObject missing from action");
        }

		Door door = gObject.GetComponent<Door>();
		door.IsLocked = false;
	}
}
