/*
 * Attaches an Item, set in the inspector, to a GameObject and exposes it read-only.
 */
using UnityEngine;

public class ItemContainer : MonoBehaviour {

	[SerializeField]
	private Item item;
    public Item Item {
        get {
            return item;
        }
    }
}
