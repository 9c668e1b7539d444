/*
 * Holds the player's items and collected clue ids, and announces changes through events.
 * Initialize resets both lists, so it must run before any clue method. Items are matched with
 * ItemEquals, not by reference, so equal items never appear twice through AddItem. Adding,
 * removing, merging and clearing items each end by raising OnInventoryChanged, so listeners can
 * redraw.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour {

    public delegate void InventoryChangedDelegate();
    public event InventoryChangedDelegate OnInventoryChanged;

    public delegate void OnAddItemEvent (Item addedItem);
    public event OnAddItemEvent OnAddItem;

    public delegate void OnAddClueEvent (string addedClue);
    public event OnAddClueEvent OnAddClue;

    public delegate void OnAddEvent();
    public event OnAddEvent OnAddSomething;

    List<string> collectedClues;

    [SerializeField]
	int capacity;

    [SerializeField]
	List<Item> allItems;

	Item selectedItem;

    public int Capacity
    {
        get {return capacity;}
    }

    public List<Item> AllItems
    {
        get { return allItems; }
    }

    public Item SelectedItem
    {
        get { return selectedItem; }
    }

	public void Initialize()
	{
        // collectedClues is only created here and is not serialized, so AddClue and ContainsClue
        // need this call first.
        collectedClues = new List<string>();
		allItems = new List<Item>();
		selectedItem = null;
	}

	public void SelectItem(Item itemToSelect)
	{
		selectedItem = itemToSelect;
	}

	public void DeselectItem()
	{
		SelectItem(null);
	}

	public void AddItem(Item objectToAdd)
	{
		// Duplicates by ItemEquals are ignored silently, with no events and no sound.
		if(!ContainsItem(objectToAdd))	{
			allItems.Add(objectToAdd);

            inventoryChanged();

            // The pickup sound is named after the examine text, so "jar_examine" plays the clip
            // "jar_pickup".
            string clipName = objectToAdd.ExamineText.Replace("examine", "pickup");
            SoundManager.Instance.PlayClip(clipName, SoundGroup.GROUP.Feedback, null);

            if (OnAddItem != null) { OnAddItem(objectToAdd); }
            if (OnAddSomething != null) { OnAddSomething(); }
        }
    }

    public void AddClue(string textId)
    {
        // Clues are not checked for duplicates, so adding one id twice stores it twice and fires
        // both events again.
        collectedClues.Add(textId);

        if (OnAddClue != null) { OnAddClue(textId); }
        if (OnAddSomething != null) { OnAddSomething(); }
    }

    public bool ContainsClue(string textId)
    {
        return collectedClues.Contains(textId);
    }

	public bool ContainsItem(Item item)
	{
		// Null items are never contained. Null entries in the list are skipped rather than
		// compared.
		if(item == null) { return false; }

		for(int i = 0; i< allItems.Count; i++)
		{
			Item invItem = allItems[i];
			if(invItem != null && invItem.ItemEquals(item)) { return true; }
		}
		return false;
	}

	public void RemoveItem(Item usedItem)
	{
		bool foundItem = false;
		// The loop stops at the first match, so only one copy is removed. OnInventoryChanged fires
		// even when nothing matched.
		for(int i = 0; !foundItem && i < allItems.Count; i++)
		{
			Item invItem = allItems[i];
			if( invItem.ItemEquals(usedItem) )
			{
				allItems.Remove(invItem);
				foundItem = true;
			}
		}

        inventoryChanged();
	}

	public Item MergeItems(Item mergeItem1, Item mergeItem2)
	{
        Item mergedItem = null;

        // 2 should be able to merge
        if (mergeItem1.IsMergable && mergeItem2.IsMergable)
        {
            Item compositeItem = null;
            // Incomplete jar requires a foam
            if (mergeItem1.Type == Item.ItemType.INCOMPLETE)
            {
                // An INCOMPLETE first item is the host that absorbs the second. Otherwise the
                // second item hosts the first.
                compositeItem = mergeItem1.TransformIntoCompositeItem(mergeItem2);
            }
            // We have already found foam and jar, and now we are adding the wire
            else
            {
                compositeItem = mergeItem2.TransformIntoCompositeItem(mergeItem1);
            }

            // Add fully composed item - if available
            if (compositeItem != null)
            {
                // The parts are replaced by the composite only when a composite came back.
                // Otherwise both stay in the list.
                allItems.Remove(mergeItem1);
                allItems.Remove(mergeItem2);

                allItems.Add(compositeItem);

                mergedItem = compositeItem;
            }
        }

		// The selection is cleared and listeners are notified whether or not the merge succeeded.
		// Callers get null on failure.
		selectedItem = null;

        inventoryChanged();

        // We return the picked up item, to the "UI task" to handle it
        return mergedItem;
	}

    public void ClearAllItems()
    {
        allItems.Clear();

        inventoryChanged();
    }

    private void inventoryChanged()
    {
        if (OnInventoryChanged != null)
        {
            OnInventoryChanged();
        }
    }

    /// <summary>
    /// Raises OnInventoryChanged without changing anything, so listeners can redraw from the
    /// current state.
    /// </summary>
    public void RefreshInventory()
    {
        inventoryChanged();
    }
}
