/*
 * Removes the item in the configured container from the inventory of the player in the action
 * data, then refreshes the inventory. An empty container leaves the inventory unchanged.
 */
using UnityEngine;

public class RemoveItemFromInventory : GameEvent
{
    [SerializeField]
    private ItemContainer itemToRemove;

    public override void Execute(Action.ActionData data)
    {
        //We can also assume that the player exists
        Player player = null;
        if (data.ContainsKey("player"))
        {
            player = data.Get("player") as Player;
        }
        else
        {
            Debug.LogError("GameObject missing from action");
        }
        Item item = itemToRemove.Item;
        if (item != null)
        {
            player.PlayerInventory.RemoveItem(item);
            player.PlayerInventory.RefreshInventory();
        }
    }
}
