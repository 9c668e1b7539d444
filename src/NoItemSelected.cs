/*
 * Satisfied when the Player stored under "player" in the ActionData has no selected item, and logs
 * which case applied; it is the opposite of HasItem.
 */
using System;
using UnityEngine;

public class NoItemSelected : Condition {

    public override bool IsSatisfied(Action.ActionData data)
    {
        Player player = (data.Get("player") as Player);
        Item selectedItem = player.PlayerInventory.SelectedItem;
        if (selectedItem != null)
        {
            Debug.Log("Player has a selected item.");
            return false;
        }
        else
        {
            Debug.Log("Player doesnt have a selected item.");
            return true;
        }
    }
}
