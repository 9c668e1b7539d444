/*
 * Takes the player from the action data and tells any trenchcoat found in the scene to deselect
 * the player's current item. It then clears the selection in the player inventory.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Same steps as DeselectItem, through the same methods; it silences nothing itself.
/// </summary>
public class DeselectItemNoSound : GameEvent
{
    public override void Execute(Action.ActionData data)
    {
        Player player = null;
        if (data.ContainsKey("player"))
        {
            player = data.Get("player") as Player;
        }
        else
        {
            Debug.LogError("GameObject missing from action");
        }

        ExtendableTrenchcoat coat = FindObjectOfType(typeof(ExtendableTrenchcoat)) as ExtendableTrenchcoat;
        if (coat != null)
        {
            // Runs before the inventory's DeselectItem, so the coat is handed the item that is
            // still selected.
            coat.Deselect(player.PlayerInventory.SelectedItem);
        }
        player.PlayerInventory.DeselectItem();
    }
}
