/*
 * Uses the player's selected item on the action's game object. The item leaves the inventory and
 * the selection, any ExtendableTrenchcoat in the scene is told it was consumed, a feedback clip
 * plays and analytics are told. With no selected item nothing happens.
 */
using UnityEngine;

public class UseItem : GameEvent {
    public override void Execute (Action.ActionData data) {
        GameObject gObject = null;
        if (data.ContainsKey("gameobject")) {
            gObject = data.Get("gameobject") as GameObject;
        }
        else {
			Debug.LogError("GameObject missing from action");
        }
        //We can also assume that the player exists
        Player player = null;
        if (data.ContainsKey("player")) {
            player = data.Get("player") as Player;
        }
        else {
			Debug.LogError("GameObject missing from action");
        }
		
             
        Item item = player.PlayerInventory.SelectedItem;
        if (item != null) {
            player.PlayerInventory.RemoveItem(item);
            player.PlayerInventory.DeselectItem();
            
            ExtendableTrenchcoat trenchcoat = FindObjectOfType(typeof(ExtendableTrenchcoat)) as ExtendableTrenchcoat;
            if (trenchcoat != null)
            {
                trenchcoat.ConsumeItem(item);
            }
            
            // The clip name is the item's examine text with each "examine" replaced by "use", so
            // an examine text of key_examine gives key_use.
            string clipName = item.ExamineText.Replace("examine", "use");
            SoundManager.Instance.PlayClip(clipName, SoundGroup.GROUP.Feedback, null);

            if (player != null && item != null && gObject != null)
            {
                GameAnalyticsManager.Instance.UseItemOnItem(player, item, gObject);
            }
        }

    }
}
