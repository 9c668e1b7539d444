/*
 * Keeps a row of sprite icons in step with the player's inventory and turns drags of those icons
 * into item use, merging or a return to the coat. Initialize must run first: it caches the arm,
 * alert and start depth and subscribes to inventory additions, and the other methods read the
 * icons list and player it sets up. A dropped icon reaches IconMovementFinishedOnWorld or
 * IconMovementFinishedOnIcon, which hand off to the player or to the inventory merge. The outcome
 * plays as a timed coroutine that turns off all colliders until it ends. Icon i sits at x =
 * iconInitialOffset + coat x - i * (prefab width + iconPad), y = coat y - 7.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ExtendableTrenchcoat : MonoBehaviour {
    /// <summary>
    /// Pixels per world unit given to Sprite.Create, so a 150-pixel-wide icon texture becomes one
    /// unit wide before the icon's own scale applies.
    /// </summary>
    public const float pixelSize = 150.0f;

    Player player;

    [SerializeField]
    private GameObject rabbitsPicture;

    [SerializeField]
    private GameObject suicideNote;
    [SerializeField]
    private GameObject dirtyMag;

    [SerializeField]
    private float iconPad = 20f;
    [SerializeField]
    private float iconInitialOffset = 10f;

	private int itemsToDisplay;

    [SerializeField]
    private List<Action> onMergeSuccessfulActions;
    [SerializeField]
    private List<Action> onMergeFailedActions;
    [SerializeField]
    private GameObject iconPrefab;
    /// <summary>
    /// Icon objects in slot order; an icon's StaticIcon companion is stored here too, so removals
    /// take out both. Null until Initialize, which RefreshGUI checks.
    /// </summary>
    private List<GameObject> icons;
    
	private bool notChecked;
	private int countSinceLastCheck = 0;

	private GUIIconItem selectedItem;
	private GUIIconItem itemToMerge;
	private bool initialized = false;

    private MulderArm arm;
    private InventoryAlert alert;

    /// <summary>
    /// Depth captured at Initialize; initializeIcons, PutBack and RefreshPositions place icons at
    /// this z rather than the coat's current z.
    /// </summary>
    private float initialZ;
    private Vector3 initialSize;
    

    public GUIIconItem SelectedItem {
        get {
            return selectedItem;
        }
        set {
            selectedItem = value;
        }
    }

    public GUIIconItem ItemToMerge {
        get {
            return itemToMerge;
        }
        set {
            itemToMerge = value;
        }
    }

	public List<GameObject> IconsList {
		get {
			return icons;
		}
	}

    public GameObject RabbitsPicture {
        get {
            return rabbitsPicture;
        }
    }

    public GameObject SuicideNote {
        get {
            return suicideNote;
        }
    }

    public GameObject DirtyMag {
        get {
            return dirtyMag;
        }
    }


    /// <summary>
    /// The subscriptions mean every later inventory addition raises the alert and appends an icon.
    /// initialized lets OnEnable rebuild only after this setup.
    /// </summary>
    public void Initialize(Player player) {
        initialZ = transform.position.z;
        arm = gameObject.GetComponent<MulderArm>();
        alert = gameObject.GetComponentInChildren<InventoryAlert>();
        this.player = player;
        initializeIcons();
        player.PlayerInventory.OnAddItem += EnableAlert;
        player.PlayerInventory.OnAddItem += OnAddRefresh;
        initialized = true;
    }

    public void OnEnable() {
		if(initialized) {
			RefreshGUI ();
		}
    }

    /// <summary>
    /// Builds the icon for the newest inventory entry at slot Count-1, so the fourth item goes to
    /// slot 3. The sprite is set, then the renderer is hidden until DisplayIconsInCoat shows it. An
    /// arm that is already extended is resized to the new count at once.
    /// </summary>
    public void OnAddRefresh(Item it) {
        Inventory inv = player.PlayerInventory;
		int i = inv.AllItems.Count-1;
        GameObject icon = (GameObject)Instantiate(iconPrefab, new Vector3 (iconInitialOffset + (transform.position.x - (i * (iconPrefab.transform.localScale.x + iconPad))), transform.position.y - 7f, transform.position.z), Quaternion.identity);
        icon.transform.parent = transform;
        icon.renderer.enabled = true;
        SpriteRenderer rend = icon.GetComponent<SpriteRenderer>();
        Texture2D tex = inv.AllItems[i].Icon;
        rend.sprite = Sprite.Create(tex, new Rect(0,0,tex.width, tex.height), new Vector2(.5f,.5f), pixelSize);
        icon.renderer.enabled = false;
        icon.GetComponent<GUIIconItem>().ReferencedItem = inv.AllItems[i];
        icons.Add(icon);
        if(arm.IsExtended) {
            arm.AdjustCoat(icons.Count);
        }
    }

    void IconDestroy(GameObject icon) {
        if(icon != null) {
            icon.GetComponent<GUIIconItem>().Unsubscribe();
            Destroy(icon);
        }
    }

	/// <summary>
	/// Rebuilds every icon from the inventory; does nothing before Initialize or while the coat is
	/// inactive. Close runs its first step inside StartCoroutine, hiding the old icons before they
	/// are destroyed, and Open then resizes the arm to the new count.
	/// </summary>
	public void RefreshGUI() {
        Debug.Log("Refresh gui");
		if(icons == null || !gameObject.activeInHierarchy) {
			return;
		}
        OnClose();
        foreach(GameObject icon in icons) {
            IconDestroy(icon);
        }
        itemsToDisplay = player.PlayerInventory.AllItems.Count;
        initializeIcons();
        OnOpen();
        collider.enabled = true;
    }

    /// <summary>
    /// Snaps the icon to the slot of its index in icons at initialZ and clears its selection; an
    /// icon not in the list stays where it is.
    /// </summary>
    public void PutBack(GUIIconItem iconToInventory) {
        int i = 0;
        foreach(GameObject icon in icons) {
            GUIIconItem ico = icon.GetComponent<GUIIconItem>();
            if(ico == iconToInventory) {
                Vector3 position = new Vector3 (iconInitialOffset + (transform.position.x - (i * (iconPrefab.transform.localScale.x + iconPad))), transform.position.y - 7.00f, initialZ);
                iconToInventory.Selected = null;
                iconToInventory.transform.position = position;
                break;
            }
            i++;
        }
    }

    public void RefreshGUI(GameObject target) {
        RefreshGUI();
    }

    /// <summary>
    /// Returns the first icon whose collider bounds contain the point and whose item differs from
    /// the dragged one, so the dragged icon never finds itself; null when nothing matches.
    /// </summary>
    public GUIIconItem GetIconByPosition(GUIIconItem item, Vector3 position) {
        foreach(GameObject icon in icons) {
			GUIIconItem ico = icon.GetComponent<GUIIconItem>();
			Bounds bounds = icon.collider.bounds;
			if(bounds.Contains(position) && !ico.ReferencedItem.Equals(item.ReferencedItem)) {
				return ico;
			}
        }
        return null;
    }

	/// <summary>
	/// Replaces icons with a fresh hidden list built from AllItems in order. Old icons are not
	/// destroyed here; RefreshGUI does that first.
	/// </summary>
	void initializeIcons() {
        icons = new List<GameObject>();
        Inventory inv = player.PlayerInventory;
        for(int i = 0; i < inv.AllItems.Count;i++) {
            GameObject icon = (GameObject)Instantiate(iconPrefab, new Vector3 (iconInitialOffset + (transform.position.x - (i * (iconPrefab.transform.localScale.x + iconPad))), transform.position.y - 7f, initialZ), Quaternion.identity);
            icon.transform.parent = transform;
            icon.renderer.enabled = true;
            SpriteRenderer rend = icon.GetComponent<SpriteRenderer>();
            Texture2D tex = inv.AllItems[i].Icon;
            rend.sprite = Sprite.Create(tex, new Rect(0,0,tex.width, tex.height), new Vector2(.5f,.5f), pixelSize);
            icon.renderer.enabled = false;
            icon.GetComponent<GUIIconItem>().ReferencedItem = inv.AllItems[i];
            icons.Add(icon);
        }
    }

	/// <summary>
	/// Snaps every icon to its slot one unit behind initialZ, then shows the first count icons with
	/// colliders and hides the rest: count 2 with four icons shows slots 0 and 1. Opening the coat
	/// also clears the alert.
	/// </summary>
	public void DisplayIconsInCoat(int count) {
		RefreshPositions();
		for(int i = 0; i < icons.Count; i++) {
			GameObject icon = icons[i];
			if(i < count) {
				icon.renderer.enabled = true;
                icon.collider.enabled = true;
			} else {
				icon.renderer.enabled = false;
                icon.collider.enabled = false;
            }
		}
        DisableAlert();
	}

    public void DisableAlert() {
        alert.gameObject.GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// The alert appears only while the arm is retracted.
    /// </summary>
    public void EnableAlert(Item it) {
        if(!arm.IsExtended) {
            alert.gameObject.GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    GameObject hitForEffect;
    GUIIconItem iconForEffect;

    /// <summary>
    /// Stored so the parameterless ItemUsedCorrectly and ItemUsedIncorrectly can finish the drop
    /// after the player has handled it.
    /// </summary>
    public void SetParameters(GameObject hit, GUIIconItem icon) {
        hitForEffect = hit;
        iconForEffect = icon;
    }

    public void ItemUsedCorrectly() {
        ItemUsedCorrectly(hitForEffect, iconForEffect);
    }

    public void ItemUsedIncorrectly() {
        ItemUsedIncorrectly(iconForEffect);
    }

    /// <summary>
    /// A target with draggable actions goes to player.OnItemUsed, which can answer through the
    /// stored parameters; no target, or one without such actions, sends the icon back.
    /// </summary>
    public void IconMovementFinishedOnWorld(GUIIconItem icon, GameObject hit, Vector3 position) {
        Debug.Log("Finished on world.");
        Interactable hitInter = null;
        if(hit != null) {
            hitInter = hit.GetComponent<Interactable>();
        }
        SetParameters(hit, icon);
        if(hitInter != null && hitInter.HasDraggableActions()) {
            player.OnItemUsed(hit, icon.ReferencedItem, position);
        } else {
            ItemUsedIncorrectly(icon);
        }
    }
	
	public void ItemUsedCorrectly(GameObject hit, GUIIconItem icon) {
        StartCoroutine(UsedCorrectlyEffect(hit, icon));
    }

    /// <summary>
    /// Icons shrunk to zero width by the used-correctly effect get a fixed scale of 20 on each axis
    /// again.
    /// </summary>
    public void RestoreIcons() {
        Vector3 initialIconsSize = new Vector3(20f,20f,20f);
        foreach(GameObject icon in icons) {
            if(icon.transform.localScale.x == 0) {
                icon.transform.localScale = initialIconsSize;
            }
        }
    }

    /// <summary>
    /// Each icon with a StaticIcon companion takes that companion's position and scale, and the
    /// companion is removed and destroyed.
    /// </summary>
    public void CancelInUseItems() {
        player.PlayerInventory.DeselectItem();
        for(int i = 0; i < icons.Count; i++) {
            GUIIconItem icon = icons[i].GetComponent<GUIIconItem>();
            if(icon.StaticIcon != null) {
                icon.gameObject.transform.position = icon.StaticIcon.transform.position;
                icon.gameObject.transform.localScale = icon.StaticIcon.transform.localScale;
                icons.Remove(icon.StaticIcon);
                IconDestroy(icon.StaticIcon);
            }
        }
    }

    public void Deselect(Item selected) {
        if(gameObject.activeInHierarchy) {
            StartCoroutine(OnDeselect(selected));
        }
    }

    /// <summary>
    /// Takes the last non-static icon whose item ItemEquals the deselected one, tweens it home over
    /// 0.5 s and only after that wait destroys its companion. The interactable selection is cleared
    /// and shrunk icons restored even when nothing matched.
    /// </summary>
    public IEnumerator OnDeselect(Item selected) {
        GUIIconItem toDeselect = null;
        for(int i = 0; i < icons.Count; i++) {
            GUIIconItem icon = icons[i].GetComponent<GUIIconItem>();
            if(icon.ReferencedItem.ItemEquals(selected) && !icon.IsStatic) {
                toDeselect = icon;
            }
        }
        if(toDeselect != null) {
            toDeselect.gameObject.transform.positionTo(0.5f, PutBackPosition(toDeselect));
            yield return new WaitForSeconds(0.5f);
            Debug.Log("? " + toDeselect.ReferencedItem.ItemName);
            if(toDeselect.StaticIcon != null) {
                icons.Remove(toDeselect.StaticIcon);
                IconDestroy(toDeselect.StaticIcon);
            }
        }
        player.CurrentSelectedInteractable = null;
        RestoreIcons();
    }

	/// <summary>
	/// Removes the last matching non-static icon and its companion, then resizes the arm to the
	/// remaining count; with no match only the resize happens.
	/// </summary>
	public void ConsumeItem(Item selected) {
		GUIIconItem toRemove = null;
		for(int i = 0; i < icons.Count; i++) {
			GUIIconItem icon = icons[i].GetComponent<GUIIconItem>();
			if(icon.ReferencedItem.ItemEquals(selected) && !icon.IsStatic) {
				toRemove = icon;
			}
		}
		if(toRemove != null) {
				if(toRemove.StaticIcon != null) {
					icons.Remove(toRemove.StaticIcon);
					IconDestroy(toRemove.StaticIcon);
				}
				icons.Remove(toRemove.gameObject);
				IconDestroy(toRemove.gameObject);
		}
        arm.AdjustCoat(icons.Count);
	}

    /// <summary>
    /// Input stays off for 0.5 s while the icon shrinks; an icon already at zero width is not
    /// shrunk again.
    /// </summary>
    public IEnumerator UsedCorrectlyEffect(GameObject hit, GUIIconItem icon) {
        DisableInventory();
        if(icon.transform.localScale.x != 0) {
            initialSize = icon.transform.localScale;
            icon.DoShrinkEffect(0.5f);
        }
        yield return new WaitForSeconds(0.5f);
        EnableInventory();
    }

    public void ItemUsedIncorrectly(GUIIconItem icon) {
        StartCoroutine(UsedIncorrectlyEffect(icon));
    }

    /// <summary>
    /// Index 2 with offset 10, coat x 0, prefab width 20 and pad 20 gives x = 10 - 2*40 = -70. An
    /// icon not in the list gets the coat's own position.
    /// </summary>
    public Vector3 PutBackPosition(GUIIconItem iconToInventory) {
        int i = 0;
        foreach(GameObject icon in icons) {
            GUIIconItem ico = icon.GetComponent<GUIIconItem>();
            if(ico == iconToInventory) {
                return new Vector3 (iconInitialOffset + (transform.position.x - (i * (iconPrefab.transform.localScale.x + iconPad))), transform.position.y - 7.00f, initialZ);
            }
            i++;
        }
        return transform.position;
    }

    /// <summary>
    /// With input off, tweens the icon to its slot for 0.5 s, drops its companion and snaps it
    /// exactly into place; every icon is then realigned. A null icon goes straight to realignment
    /// and re-enabling.
    /// </summary>
    public IEnumerator UsedIncorrectlyEffect(GUIIconItem icon) {
        DisableInventory();
        if(icon != null) {
            icon.gameObject.transform.positionTo(0.5f, PutBackPosition(icon));
            yield return new WaitForSeconds(0.5f);
            if(icon.StaticIcon != null) {
                icons.Remove(icon.StaticIcon);
                IconDestroy(icon.StaticIcon);
            }
            PutBack(icon);
        }
        RefreshPositions();
        EnableInventory();
    }

    /// <summary>
    /// Other item names show nothing; ClosePic is hooked to the next touch and unhooks itself, so
    /// one touch closes the picture.
    /// </summary>
    public void DisplayExamine(Item itemToDisplay) {
        if(itemToDisplay.ItemName.Equals("suicideNote") && SuicideNote != null) {
            SuicideNote.SetActive(true);
            Singleton<InputManager>.Instance.OnTouch += ClosePic;
        } else if(itemToDisplay.ItemName.Equals("Item1") && DirtyMag != null) {
            DirtyMag.SetActive(true);
            Singleton<InputManager>.Instance.OnTouch += ClosePic;
        }
    }

    private void ClosePic(GameObject g, Vector3 position, bool isGUI) {
        if(RabbitsPicture != null) {
            RabbitsPicture.SetActive(false);
        }

        if(SuicideNote != null) {
            SuicideNote.SetActive(false);
        }

        if(DirtyMag != null) {
            DirtyMag.SetActive(false);
        }
        Singleton<InputManager>.Instance.OnTouch -= ClosePic;
    }
    
    /// <summary>
    /// The component is still readable after IconDestroy because Unity's Destroy takes effect at
    /// the end of the frame.
    /// </summary>
    private void RemoveIcon(GameObject icon) {
		icons.Remove(icon);
        IconDestroy(icon);
		if(icon.GetComponent<GUIIconItem>().StaticIcon != null) {
			icons.Remove(icon.GetComponent<GUIIconItem>().StaticIcon);
			IconDestroy(icon.GetComponent<GUIIconItem>().StaticIcon);
        }
    }

    /// <summary>
    /// Moves each icon to the slot of its current list index, closing gaps left by removals.
    /// </summary>
    private void RefreshPositions() {
        for(int i = 0; i < icons.Count; i++) {
			GameObject icon = icons[i];
			icon.transform.position = new Vector3 (iconInitialOffset + (transform.position.x - (i * (iconPrefab.transform.localScale.x + iconPad))), transform.position.y - 7f, initialZ + 1f);
        }
    }

    /// <summary>
    /// Source icons are found by reference equality of their items, removed with their companions,
    /// and the gaps closed before OnAddRefresh appends the icon for the last inventory entry.
    /// </summary>
    public void RefreshMerge(Item result, Item merge1, Item merge2) {
        Inventory inv = player.PlayerInventory;

		GameObject icon1 = null;
		GameObject icon2 = null;
		for(int i = 0; i < icons.Count; i++) {
            GameObject icon = icons[i];
			if(icon.GetComponent<GUIIconItem>().ReferencedItem == merge1) {
				icon1 = icon;
			}
			if(icon.GetComponent<GUIIconItem>().ReferencedItem == merge2) {
				icon2 = icon;
			}
		}
		RemoveIcon(icon1);
		RemoveIcon (icon2);
        RefreshPositions();
        OnAddRefresh(result);
    }

    /// <summary>
    /// A non-null merge result rebuilds the icons and fires the success actions with the merged
    /// item; null fires the failure actions and sends the dragged icon back.
    /// </summary>
    public void IconMovementFinishedOnIcon(GUIIconItem icon, GUIIconItem hit) {
        Debug.Log("Finished on icon.");
        Item mergedItem = player.PlayerInventory.MergeItems(icon.ReferencedItem, hit.ReferencedItem);
        if(mergedItem != null) {
            RefreshMerge(mergedItem, icon.ReferencedItem, hit.ReferencedItem);
            triggerActions(onMergeSuccessfulActions, player, mergedItem);
        } else {
            triggerActions(onMergeFailedActions, player);
            ItemUsedIncorrectly(icon);
        }
    }

    public int TotalItems() {
        return player.PlayerInventory.AllItems.Count;
    }

    void OnOpen() {
        StartCoroutine(Open());
    }

    IEnumerator Open() {
		arm.AdjustCoat(itemsToDisplay);
        yield return null;
    }

    void OnClose() {
        StartCoroutine(Close());
    }
    IEnumerator Close() {
        foreach(GameObject icon in icons) {
            icon.renderer.enabled = false;
        }
        yield return null;
    }

    /// <summary>
    /// Actions receive the player, the merged item when present and this GameObject under fixed
    /// keys, triggered in list order.
    /// </summary>
    private void triggerActions(List<Action> list, Player agent, Item mergedItem = null) {
        Action.ActionData data = new Action.ActionData();
		data.Add ("player", agent);
        if(mergedItem != null) {
            data.Add("mergeItem", mergedItem);
        }
        data.Add("gameobject", gameObject);
        foreach(Action a in list) {
            a.Triggered (data);
        }
    }

    /// <summary>
    /// Turns off the coat's, every icon's and every companion's collider during an effect;
    /// EnableInventory reverses it.
    /// </summary>
    void DisableInventory() {
        GUIIconItem icon;
        GameObject stat;
        collider.enabled = false;
        foreach(GameObject iconObject in icons) {
            icon = iconObject.GetComponent<GUIIconItem>();
            stat = icon.StaticIcon;
            if(stat != null) {
                stat.collider.enabled = false;
            }
            icon.collider.enabled = false;
        }
    }

    void EnableInventory() {
        GUIIconItem icon;
        GameObject stat;
        collider.enabled = true;
        foreach(GameObject iconObject in icons) {
            icon = iconObject.GetComponent<GUIIconItem>();
            stat = icon.StaticIcon;
            if(stat != null) {
                stat.collider.enabled = true;
            }
            icon.collider.enabled = true;
        }
    }
}
