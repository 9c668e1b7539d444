/*
 * Sends the player from the action data walking toward the action's game object.
 */
using System;
using UnityEngine;

public class PlayerWalksTowards : GameEvent {

	public override void Execute (Action.ActionData data) {
        GameObject gObject = null;
        if (data.ContainsKey("gameobject"))
        {
            gObject = data.Get("gameobject") as GameObject;
        }
        else
        {
			Debug.LogError("GameObject missing from action");
        }
        Player player = null;
        if(data.ContainsKey("player"))
        {
            player = data.Get("player") as Player;
        }
        else
        {
            Debug.LogError("GameObject missing from action");
        }

        // The walk target is the object's position unless the data carries a hitposition, which
        // then takes its place.
        Vector3 destination = gObject.transform.position;
		if(data.ContainsKey("hitposition")) {
			destination = (Vector3)data.Get("hitposition");
		}
		
		// Without an Interactable component on the object, this is null and is passed on as it is.
		Interactable interactable = gObject.GetComponent<Interactable>();

        player.Move(interactable, gObject, destination, false);
        

	}
}
