/*
 * Reads the GameObject stored under CommonKeys.GameObject and returns its Door component's
 * IsLocked value; a missing key is logged as an error.
 */
using System;
using System.Linq;
using UnityEngine;

public class DoorIsLocked : Condition {

    public override bool IsSatisfied(Action.ActionData data)
    {
        GameObject door = null;

        if (data.ContainsKey(Action.CommonKeys.GameObject))
        {
            door = data.Get(Action.CommonKeys.GameObject) as GameObject;
        }
        else
        {
            Debug.LogError("GameObject missing from action");
        }
        return door.GetComponent<Door>().IsLocked;
    }
}
