/*
 * Describes an inventory item that can be picked up, examined and merged with others, matching
 * items by name. TransformIntoCompositeItem checks the other item against this item's attachables
 * and appends its children to this item's children. It then asks ItemMerger for a composite or
 * incomplete item built from that list. CompleteChildren, ContainsChild and ItemEquals compare
 * child lists through the Item held by each child's ItemContainer.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Item
{
    public enum ItemPickUpType{
        High,
        Med,
        Low
    };
    public enum ItemType{
        PICKABLE,
        COMPOSITE,
        INCOMPLETE
    }

    [SerializeField]
	private string itemName;

	[SerializeField]
	private string examineText;

	[SerializeField]
	private Texture2D icon;

	[SerializeField]
	private Texture2D grayIcon;
	
	[SerializeField]
	private Texture2D explanation;
	
	[SerializeField]
	private bool isPicked;
	
	[SerializeField]
	private bool isMergable;

    [SerializeField]
    private ItemPickUpType pickupType;

	[SerializeField]
	private ItemType itemType;

	[SerializeField]
	private List<GameObject> attachables;

	[SerializeField]
	private List<GameObject> childObjects;

    /// <summary>
    /// Copies the name, icon, mergability and type, and puts the same child and attachable
    /// GameObjects into new lists. The examine text, gray icon, explanation, picked flag and
    /// pick-up type keep their defaults.
    /// </summary>
    public Item(Item source) {
        ItemName = source.ItemName;
        Icon = source.Icon;
        IsMergable = source.IsMergable;
        Type = source.Type;
        Children = new List<GameObject> (source.Children);
        Attachables = new List<GameObject> (source.Attachables);
    }
    
	public Texture2D Icon {
		get {
			return icon;
		}
		set {
			icon = value;
		}
	}
    
	public Texture2D GrayIcon {
		get {
			return grayIcon;
		}
		set {
			grayIcon = value;
		}
	}

	public string ItemName {
		get {
			return itemName;
		}
		set {
			itemName = value;
		}
	}
    
	public string ExamineText {
		get {
			return examineText;
		}
		set {
			examineText = value;
		}
	}

	public bool IsMergable {
		get {
			return isMergable;
		}
		set {
			isMergable = value;
		}
	}

	public bool IsPicked {
		get {
			return isPicked;
		}
		set {
			isPicked = value;
		}
	}

	public List<GameObject> Children {
		get {
			return childObjects;
		}
		set {
			childObjects = value;
		}
	}
    
	public ItemType Type {
		get {
			return itemType;
		}
		set {
			itemType = value;
		}
	}

    public ItemPickUpType PickUpType {
        get {
            return pickupType;
        }
	}

	public List<GameObject> Attachables {
		get {
			return attachables;
		}
		set {
			attachables = value;
		}
	}

	/// <summary>
	/// Returns null when no attachable has the same item name as itemToMerge. Otherwise the
	/// non-null children of itemToMerge are added to this item's own child list before the lookups,
	/// and they stay there even when both lookups return null.
	/// </summary>
	public Item TransformIntoCompositeItem(Item itemToMerge) {
		bool mergableOntoCurrentItem = false;

		// check if itemToMerge is mergable onto current object
		foreach (var attachableObject in attachables.Where(a => a != null)) {
			Item attachable = attachableObject.GetComponent<ItemContainer>().Item;
			if (attachable.itemName == itemToMerge.itemName) {
				mergableOntoCurrentItem = true;
			}
		}

		if (!mergableOntoCurrentItem) {
			return null;
		}
		
		childObjects.AddRange (itemToMerge.Children.Where(c => c != null));

		// A finished composite takes precedence over an incomplete match.
		Item composite = Singleton<ItemMerger>.Instance.GetComposite (Children);
		if (composite != null) {
			return composite;
		}
		Item incomplete = Singleton<ItemMerger>.Instance.GetIncomplete(Children);
		if (incomplete != null) {
			return incomplete;
		}
		return null;
	}

	/// <summary>
	/// True when both lists have the same length and every name here also appears there. Except
	/// compares names as sets, so duplicates are not matched one to one: [A, A] against [A, B] has
	/// equal counts and leaves nothing after Except, so it returns true.
	/// </summary>
	public bool CompleteChildren(List<GameObject> children) {
		// create item name lists out of children Gameobjects.
		List<string> thisChildren = new List<string> ();
		List<string> argumentChildren = new List<string> ();
		foreach (GameObject childobject in this.Children) {
			thisChildren.Add (childobject.GetComponent<ItemContainer>().Item.ItemName);
		}
		
		foreach (GameObject childobject in children) {
			argumentChildren.Add (childobject.GetComponent<ItemContainer>().Item.ItemName);
		}

		// check if items of one list are all in other list.
		return thisChildren.Count == argumentChildren.Count && !thisChildren.Except(argumentChildren).Any();
	}

	/// <summary>
	/// Matches by item name, so a different GameObject holding an item with the same name counts as
	/// contained.
	/// </summary>
	public bool ContainsChild(GameObject child) {
		foreach (GameObject childobject in Children) {
			Item childItem = childobject.GetComponent<ItemContainer> ().Item; 
			Item soughtItem = child.GetComponent<ItemContainer> ().Item; 
			if (childItem.ItemName == soughtItem.ItemName) {
				return true;
			}

		}
		return false;
	}

    /// <summary>
    /// Compares icon, name, mergability and type, then the child lists. The gray icon, examine
    /// text, explanation, picked flag, pick-up type and attachables are not compared.
    /// </summary>
    public bool ItemEquals(Item other) {
        if (other == null) {
            return false;
        }

        bool result = Icon == other.Icon 
            && ItemName == other.ItemName 
            && IsMergable == other.IsMergable
            && Type == other.Type;

        bool childrenAreEqual = Children.Count == other.Children.Count;
        if (childrenAreEqual) {
            // Children without an ItemContainer are dropped here, after the counts have already
            // been compared.
            List<Item> ownChildItems = Children.Where(c => c.GetComponent<ItemContainer>() != null).Select(c => c.GetComponent<ItemContainer>().Item).ToList();
            List<Item> otherChildItems = other.Children.Where(c => c.GetComponent<ItemContainer>() != null).Select(c => c.GetComponent<ItemContainer>().Item).ToList();

            foreach (Item child in ownChildItems) {
                // List.Contains uses Item's default equality, which for this class is reference
                // identity, so children match only when they hold the same Item instance.
                if (!otherChildItems.Contains(child)){
                    childrenAreEqual = false;
                }
            }
        }
        result = result && childrenAreEqual;
        return result;
    }
}
