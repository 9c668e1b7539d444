/*
 * Looks up an ExtendableTrenchcoat in the scene and tells it to restore its icons; if none exists,
 * nothing happens.
 */
using UnityEngine;

public class RestoreIcon : GameEvent
{
    public override void Execute(Action.ActionData data)
    {
        //We can also assume that the player exists
        Player player = null;
        // A missing player entry is logged as an error, but the trenchcoat step still runs.
        if (data.ContainsKey("player"))
        {
            player = data.Get("player") as Player;
        }
        else
        {
            Debug.LogError("GameObject missing from action");
        }

        ExtendableTrenchcoat trenchcoat = FindObjectOfType(typeof(ExtendableTrenchcoat)) as ExtendableTrenchcoat;
        if (trenchcoat != null)
        {
            trenchcoat.RestoreIcons();
        }
    }
}
