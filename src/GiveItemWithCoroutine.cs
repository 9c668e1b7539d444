/*
 * Gives a set item to the player from the action data after a 0.6 second delay, while the
 * analytics report is sent at once. Without a player, nothing happens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiveItemWithCoroutine : GameEvent
{
    [SerializeField]
    private ItemContainer itemToGive;

    public override void Execute(Action.ActionData data)
    {
        if (data.ContainsKey("player") && data.Get("player") != null)
        {
            Player p = data.Get("player") as Player;
            StartCoroutine(WaitForEffect(p));

            GameAnalyticsManager.Instance.GiveItem(p, itemToGive.Item);
        }
    }

    public IEnumerator WaitForEffect(Player p)
    {
        Debug.Log("Test Give");
        yield return new WaitForSeconds(0.6f);
        p.PlayerInventory.AddItem(itemToGive.Item);
        Debug.Log("Test Give2");
    }
}
