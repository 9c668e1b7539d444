/*
 * Unlocks a door set in the inspector and does nothing if none is set.
 */
using UnityEngine;

public class UnlockExternalDoor : GameEvent
{
    [SerializeField]
    Door doorToUnlock;


    public override void Execute(Action.ActionData data)
    {
        Debug.Log("Unlock door.");
        if (doorToUnlock != null)
        {
            doorToUnlock.IsLocked = false;
        }
    }

}
