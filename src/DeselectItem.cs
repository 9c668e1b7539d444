/*
 * Clears the player's selected item. The player comes from the action data, any trenchcoat in the
 * scene is told which item to deselect, and the inventory then drops the selection.
 */
using System;
using System.Linq;
using UnityEngine;

public class DeselectItem : GameEvent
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
        if(coat != null) 
        { 
            // Runs before the inventory's DeselectItem, so the coat receives the item that is
            // still selected.
            coat.Deselect(player.PlayerInventory.SelectedItem);        
        }
        player.PlayerInventory.DeselectItem();
    }
}
