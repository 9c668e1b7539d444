/*
 * Refreshes the inventory of the player given in the action data, then clears its selection;
 * without a player nothing happens.
 */
using System;
using UnityEngine;

public class IconBackToInventory : GameEvent
{
    public override void Execute(Action.ActionData data)
    {
        if (data.ContainsKey("player") && data.Get("player") != null)
        {
            Player p = data.Get("player") as Player;
            p.PlayerInventory.RefreshInventory();
            p.PlayerInventory.DeselectItem();
        } 
    }
}
