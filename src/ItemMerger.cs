using UnityEngine;
using System.Collections.Generic;

public class ItemMerger : Singleton<ItemMerger> {

    [SerializeField]
    List<GameObject> allCompositeItems;

    [SerializeField]
    List<GameObject> allSimpleItems;

    ItemMerger() {}

    public List<GameObject> AllSimpleItems
    {
        get { return allSimpleItems; }
    }

    /// <summary>
    /// Returns the first entry whose CompleteChildren accepts the list, or null; list order decides
    /// between several matches. Every entry needs an ItemContainer.
    /// </summary>
    public Item GetComposite(List<GameObject> children)
    {
        foreach (GameObject go in allCompositeItems)
        {
            Item item = go.GetComponent<ItemContainer>().Item;

            // This function is used to get into account if you try to merge more than 2 items at the same time
            // e.g. Foam, Cable and jar arrives at the same time, then we need to check how many merges exists
            if (item.CompleteChildren(children))
            {
                return item;
            }
        }

        // no match.
        return null;
    }

    /// <summary>
    /// Returns the first composite that contains every given child, even if it still needs more. An
    /// empty list matches the first entry.
    /// </summary>
    public Item GetIncomplete(List<GameObject> children)
    {
        foreach (GameObject go in allCompositeItems)
        {
            Item item = go.GetComponent<ItemContainer>().Item;

            bool matchFound = true;
            foreach (GameObject child in children)
            {
                bool hasChild = item.ContainsChild(child);
                matchFound = matchFound && hasChild;
            }
            if (matchFound)
                return item;
        }

        // no match.
        return null;
    }
}
