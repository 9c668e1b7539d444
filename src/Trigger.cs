/*
 * Base for triggers. triggerActions builds one ActionData holding the player and this game object
 * and passes it to each action in order. ContainsEventType returns true if any listed action holds
 * the given event type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class Trigger : MonoBehaviour {
    protected void triggerActions(List<Action> list, Player agent) {
		Action.ActionData data = new Action.ActionData();
		data.Add("player", agent);
		data.Add("gameobject", gameObject);
        foreach(Action a in list) {
            a.Triggered(data);
        }
    }

    public static bool ContainsEventType(Type type, List<Action> list)
    {
        foreach(Action a in list)
        {
            if(a.ContainsEventType(type))
            {
                return true;
            }
        }
        return false;
    }
}
