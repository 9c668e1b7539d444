/*
 * Satisfied when the Player stored under "player" in the ActionData has a selected item;
 * ActionData.Get throws if that key is absent.
 */
using System;
using UnityEngine;

public class HasItem : Condition {

    public override bool IsSatisfied(Action.ActionData data)
    {
        Player player = (data.Get("player") as Player);
        Item selectedItem = player.PlayerInventory.SelectedItem;
        if (selectedItem != null)
        {
            return true;
        }
        return false;
    }
}
