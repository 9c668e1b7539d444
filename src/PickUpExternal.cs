/*
 * Makes the player pick up the item of a serialized container. Execute starts the matching high,
 * medium or low pick-up animation and listens for the player's animation-end event. The handler
 * unsubscribes, adds the item, marks it picked and reports it to analytics. Unlike PickUp, no
 * scene object is hidden.
 */
using System;
using System.Linq;
using UnityEngine;

public class PickUpExternal : GameEvent
{
    [SerializeField]
    private ItemContainer itemToPick;

    /// <summary>
    /// Stored for the handler, which runs after Execute returns.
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

        Item p_item = itemToPick.Item;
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
        // Registered whether or not an animation started; nothing is added until the player
        // signals an animation end.
        player.OnAnimationEnded += animationFinished;
    }

    private void animationFinished(PlayerAnimator.PlayerAnimation animation)
    {
        // Removing the handler first keeps a later animation end from adding the item a second
        // time.
        player.OnAnimationEnded -= animationFinished;
        Item p_item = itemToPick.Item;
        player.PlayerInventory.AddItem(p_item);
        p_item.IsPicked = true;

        if (player != null && p_item != null)
        {
            GameAnalyticsManager.Instance.ItemPickup(player, p_item);
        }
    }
}
