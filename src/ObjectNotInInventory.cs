/*
 * Satisfied when no item in the player's inventory matches chosenItem's Item under ItemEquals,
 * returning false at the first match; an empty inventory gives true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectNotInInventory : Condition {

    [SerializeField]
    private ItemContainer chosenItem;

    public override bool IsSatisfied(Action.ActionData data)
    {
        Player player = (data.Get("player") as Player);
        List<Item> items = player.PlayerInventory.AllItems;

        foreach (var item in items)
        {
            if (item.ItemEquals(chosenItem.Item))
            {
                return false;
            }
        }
        return true;
    }
}
