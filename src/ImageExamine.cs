/*
 * Opens the trenchcoat inventory's examine view for the item held by a set object, and does
 * nothing if the inventory or the item container is missing.
 */
using System;
using UnityEngine;

public class ImageExamine : GameEvent
{
    [SerializeField]
    private GameObject item;

    public override void Execute(Action.ActionData data)
    {
        ExtendableTrenchcoat inventory = FindObjectOfType(typeof(ExtendableTrenchcoat)) as ExtendableTrenchcoat;
        ItemContainer ic = item.GetComponent<ItemContainer>();

        if (inventory != null && ic != null)
        {
            inventory.DisplayExamine(ic.Item);
        }
    }
}
