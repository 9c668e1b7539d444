/*
 * Reacts to a drag ending on this object's interactible: if the player's selected item matches no
 * registered container item, it plays a fail dialogue clip, shows a fail text box when sound is
 * off, and deselects that item in the trenchcoat. Add and Remove change which containers count as
 * a match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PossibleItems: GameEvent
{
    private const string FAIL_TEXT = "fail_text";
    ExtendableTrenchcoat trenchcoat;
    List<ItemContainer> items = new List<ItemContainer>();
    
    void Start()
    {
            BaseInteractible interactible = this.GetComponent(typeof(BaseInteractible)) as BaseInteractible;
        // Hooks this event into the interactible's drag-end actions.
        interactible.AddDragEndedAction(this);
        trenchcoat = FindObjectOfType(typeof(ExtendableTrenchcoat)) as ExtendableTrenchcoat;
    }
	    public void Add(ItemContainer container)
    {   
        items.Add(container);
    }
    public void Remove(ItemContainer container)
    {
        items.Remove(container);
    }
    public override void Execute(Action.ActionData data)
    {
        base.Execute(data);
        Player player = data.Get("player") as Player;
        if (items == null)
            return;

            foreach (var item in items)
            {
                Debug.Log("...."+item);
            }           
        // An empty list and an item that matches nothing through ItemEquals both count as a failed
        // use.
        if ((items.Count == 0 || items.Find(item => item.Item.ItemEquals(player.PlayerInventory.SelectedItem)) == null))
        {
            SoundManager.Instance.PlayRandomDialogueClip(SoundGroup.GROUP.FailUseItem, false);
            if (!SoundManager.Instance.IsSoundOn)
                Singleton<GUIManager>.Instance.StateGUIPlaying.ShowTextBox(Singleton<TextManager>.Instance.GetText(FAIL_TEXT), Color.white, null);
            if (data.ContainsKey("player"))
            {
                Player selectedPlayer = data.Get("player") as Player;
                // Looks the trenchcoat up again in case Start found none.
                if (trenchcoat == null)
                    trenchcoat = FindObjectOfType(typeof(ExtendableTrenchcoat)) as ExtendableTrenchcoat;

                trenchcoat.Deselect(selectedPlayer.PlayerInventory.SelectedItem);
            }
        }
    }
    IEnumerator HideAfter()
    {
        // Counts down five seconds of frame time, one step per end of frame, before it hides the
        // text box.
        float t = 5.0f;
        while (t > 0.0f)
        {
            t -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        Singleton<GUIManager>.Instance.StateGUIPlaying.HideTextBox();
    }
}
