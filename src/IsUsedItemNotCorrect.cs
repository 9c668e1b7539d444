/*
 * Inverse of the single-item check: satisfied when the selected item does not match the configured
 * one, or when no item is configured, and in that case it also refreshes the player's inventory.
 */
using System;
using UnityEngine;


[Serializable]
public class IsUsedItemNotCorrect : Condition 
{
    [SerializeField]
    private ItemContainer item;

    public override bool IsSatisfied(Action.ActionData data)
    {
        Player player = (data.Get("player") as Player);
        Item selectedItem = player.PlayerInventory.SelectedItem;

        if (item != null && item.Item.ItemEquals(selectedItem))
        {
            return false;
        }
        else
        {
            player.PlayerInventory.RefreshInventory();
            return true;
        }
    }
}
