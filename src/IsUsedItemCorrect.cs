/*
 * Checks whether the player's selected item matches the configured item and, on a match, tells the
 * scene's ExtendableTrenchcoat. At Start it also registers that item with a PossibleItems
 * component on the BaseInteractible two levels up, adding the component if it is missing.
 */
using System;
using UnityEngine;


[Serializable]
public class IsUsedItemCorrect : Condition {

    [SerializeField]
    private ItemContainer item;

    void Start()
    {
        // Requires this object to have a grandparent; if there is no BaseInteractible there,
        // nothing is registered.
        BaseInteractible bI = transform.parent.parent.GetComponent(typeof(BaseInteractible)) as BaseInteractible;
        if (bI != null)
        {
            Debug.Log("adding possible actions to " + bI.name);
            PossibleItems possibleItems = bI.GetComponent(typeof(PossibleItems)) as PossibleItems;
            if (possibleItems == null)
            {
                possibleItems = bI.gameObject.AddComponent<PossibleItems>();
            }
            possibleItems.Add(item);
        }
    }

    public override bool IsSatisfied(Action.ActionData data)
    {
        Player player = (data.Get("player") as Player);
        Item selectedItem = player.PlayerInventory.SelectedItem;
        ExtendableTrenchcoat trenchcoat = FindObjectOfType(typeof(ExtendableTrenchcoat)) as ExtendableTrenchcoat;

        // A mismatch or an unset item returns false without notifying the trenchcoat.
        if (item != null && item.Item.ItemEquals(selectedItem))
        {
            Debug.Log("Selected item: " + selectedItem.ItemName);
            trenchcoat.ItemUsedCorrectly();
            return true;
        }
        else
        {
            return false;
        }
    }
}
