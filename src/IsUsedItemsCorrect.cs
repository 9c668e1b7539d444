/*
 * Satisfied when the selected item matches any configured container, skipping null entries; on
 * every call the scene's ExtendableTrenchcoat is told whether the item was used correctly or
 * incorrectly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


[Serializable]
public class IsUsedItemsCorrect : Condition {

    [SerializeField]
    private List<ItemContainer> items;
    public override bool IsSatisfied(Action.ActionData data)
    {
        Player player = (data.Get("player") as Player);
        Item selectedItem = player.PlayerInventory.SelectedItem;
        ExtendableTrenchcoat trenchcoat = FindObjectOfType(typeof(ExtendableTrenchcoat)) as ExtendableTrenchcoat;

        // An empty list never matches, so it reports an incorrect use and returns false.
        if (items.Any(i => i != null && i.Item.ItemEquals(selectedItem)))
        {
            trenchcoat.ItemUsedCorrectly();
            return true;
        }
        else
        {
            trenchcoat.ItemUsedIncorrectly();
            return false;
        }
    }
}
