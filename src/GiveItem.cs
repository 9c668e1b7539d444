/*
 * Adds a set item to the player named in the action data and reports the gift to analytics; with
 * no player in the data nothing happens.
 */
using System;
using UnityEngine;

public class GiveItem : GameEvent
{
    [SerializeField]
    private ItemContainer itemToGive;

    public override void Execute(Action.ActionData data)
    {
        if (data.ContainsKey("player") && data.Get("player") != null)
        {
            Player p = data.Get("player") as Player;
            p.PlayerInventory.AddItem(itemToGive.Item);

            GameAnalyticsManager.Instance.GiveItem(p, itemToGive.Item);
        }
    }
}
