/*
 * Picks up the item held by the object in the action data. Execute starts a high, medium or low
 * pick-up animation to match the item and subscribes to the player's animation-end event. The
 * handler then unsubscribes, adds the item, hides the object, marks the item picked and reports it
 * to analytics.
 */
using System;
using System.Linq;
using UnityEngine;

public class PickUp : GameEvent
{
    /// <summary>
    /// Kept in fields because the handler runs after Execute has returned and needs the same player
    /// and object.
    /// </summary>
    private Player player;

    private GameObject go;

    public override void Execute(Action.ActionData data)
    {
        if (data.ContainsKey("gameobject"))
        {
            go = data.Get("gameobject") as GameObject;
        }
        else
        {
            Debug.LogError("GameObject missing from action");
        }
        
        if (data.ContainsKey("player"))
        {
            player = data.Get("player") as Player;
        }
        else
        {
            Debug.LogError("GameObject missing from action");
        }

        Item p_item = go.transform.GetComponent<ItemContainer>().Item;
        if (p_item != null)
        {
            if (p_item.PickUpType == Item.ItemPickUpType.High)
            {
                player.StartAnimation(PlayerAnimator.PlayerAnimation.HighPickUp);
            }
            else if (p_item.PickUpType == Item.ItemPickUpType.Med)
            {
                player.StartAnimation(PlayerAnimator.PlayerAnimation.MedPickUp);
            }
            else if (p_item.PickUpType == Item.ItemPickUpType.Low)
            {
                player.StartAnimation(PlayerAnimator.PlayerAnimation.LowPickUp);
            }
        }
        // Subscribed even if no animation was started, so the item is added only when the player
        // next raises its animation-end event.
        player.OnAnimationEnded += animationFinished;
    }

    private void animationFinished(PlayerAnimator.PlayerAnimation animation)
    {
        // Removing the handler first means one pick-up reacts to only one animation end.
        player.OnAnimationEnded -= animationFinished;
        Item p_item = go.transform.GetComponent<ItemContainer>().Item;
        player.PlayerInventory.AddItem(p_item);
        go.SetActive(false);
        p_item.IsPicked = true;

        if (player != null && p_item != null)
        {
            GameAnalyticsManager.Instance.ItemPickup(player, p_item);
        }
    }
}
