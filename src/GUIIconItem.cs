using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Inventory icon inside the coat. Each drag leaves a gray, non-rotating copy behind (isStatic)
/// while this instance follows the pointer; tapping plays the examine text.
/// </summary>
public class GUIIconItem : MonoBehaviour {
	// Miscellaneous
	private ExtendableTrenchcoat trenchcoat;
	[SerializeField]
	private Item guiItem;
	private bool isMoving;
	private Camera guiCamera;
	private GameObject selected;
	private GameObject staticIcon;
	private bool isStatic;
	private float startTime;
	
	// Smooth rotation
	private float rotationSpeed = 0.6f;
	private float rotationAngle = 15;
	private Quaternion initialRotation;
	private Quaternion finalRotation;
	private bool rotateToFinal;


	void Start() {
		if(this.transform.parent != null) {
			// The coat is taken from the parent; with no parent it stays null and the touch
			// handlers that call into it will throw.
			this.trenchcoat = transform.parent.gameObject.GetComponent<ExtendableTrenchcoat>();
		}

		// Small offset for movements
		this.transform.position  = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 0.5f);

		// Events for moving the icon
		Singleton<InputManager>.Instance.OnSwipeStart += TouchStartHandler;
		// Every icon hears every swipe, so each handler first checks that the event targets this
		// object.
		Singleton<InputManager>.Instance.OnSwipeEnd += TouchReleasedHandler;
	
		// Events for examining the icon
		Singleton<InputManager>.Instance.OnTap += HandleInputManagerInstanceOnTap;

		// Dragging converts the screen pointer through this camera, so it must be the one that
		// renders the icons.
		guiCamera = Singleton<CameraManager>.Instance.GUICamera;

		// Smooth rotation data
		startTime = Time.time;
		// The idle wobble swings between +15 and -15 degrees about the view axis.
		initialRotation = Quaternion.AngleAxis(rotationAngle, Vector3.forward);
		finalRotation = Quaternion.AngleAxis(-rotationAngle, Vector3.forward);
		rotateToFinal = true;
	}

	/// <summary>
	/// Handlers are added in Start and only removed here, so whoever destroys an icon must call
	/// this first or the dead icon keeps receiving swipes.
	/// </summary>
	public void Unsubscribe() {
		if(Singleton<InputManager>.Instance != null) {
			Singleton<InputManager>.Instance.OnSwipeStart -= TouchStartHandler;
			Singleton<InputManager>.Instance.OnSwipeEnd -= TouchReleasedHandler;
			Singleton<InputManager>.Instance.OnTap -= HandleInputManagerInstanceOnTap;
		}
	}


	void Update() {
		// Move icon if being moved
		if(this.isMoving) {
			// Only x and y follow the pointer; z keeps the -2 lift set when the drag started,
			// which draws the dragged icon in front.
			this.transform.position = new Vector3(guiCamera.ScreenToWorldPoint(Input.mousePosition).x, guiCamera.ScreenToWorldPoint(Input.mousePosition).y, this.transform.position.z);
		} else { // Static icons don't rotate
			if(!this.isStatic) {
				DoRotationEffect();
			}
		}
	}

	public bool IsStatic { 
		get {
			return this.isStatic;
		} 
	}

	public Item ReferencedItem {
		get {
			return this.guiItem;
		}
		set {
			this.guiItem = value;
		}
	}

	public GameObject StaticIcon {
		get {
			return this.staticIcon;
		}
	}


	public GameObject Selected {
		get {
			return this.selected;
		} set {
			this.selected = value;
		}
	}

	/// <summary>
	/// Does show / hide shrink effect of the icon
	/// </summary>
	/// <param name="duration">Duration.</param>
	public void DoShrinkEffect(float duration) {
		// Unity's overloaded != treats a destroyed component as null, so a tween is never started
		// on a destroyed icon.
		if(this != null) {
			this.transform.scaleTo(duration, 0f);		
		}
	}

	/// <summary>
	/// Does a rotation.
	/// </summary>
	private void DoRotationEffect() {
		// From initial to final position
		if(rotateToFinal) {
			// The lerp factor is clamped to 1, so at speed 0.6 one swing lasts about 1.7 s and
			// then holds at the end rotation.
			this.transform.rotation = Quaternion.Lerp(initialRotation, finalRotation, (Time.time - startTime) * rotationSpeed);
			// Quaternion == is an approximate comparison, so this fires once the clamped lerp
			// reaches the end rotation.
			if(this.transform.rotation == finalRotation) {
				startTime = Time.time;
				rotateToFinal = false;
			}
		} else if(!rotateToFinal) { // Go back
			this.transform.rotation = Quaternion.Lerp(finalRotation, initialRotation, (Time.time - startTime) * rotationSpeed);
			if(this.transform.rotation == initialRotation) {
				startTime = Time.time;
				rotateToFinal = true;
			}
		}
	}
	
	/// <summary>
	/// Creates a static image on first press, then allows the moving of the icon
	/// </summary>
	/// <param name="g">The game object.</param>
	/// <param name="position">Position.</param>
	private void TouchStartHandler(GameObject g, Vector3 position, bool isGUI) {
		// Static copies are skipped so the gray placeholder can't start a drag of its own.
		if(g != null && this.gameObject != null && g == this.gameObject && !isStatic) {
			// Destroying arm
			trenchcoat.CancelInUseItems();
			
			// Cloning this object also clones this script; the copy runs its own Start, subscribes
			// to input, and gets its own Start z offset.
			staticIcon = (GameObject)Instantiate(gameObject, transform.position, transform.rotation);
			staticIcon.transform.parent = transform.parent;
			staticIcon.transform.localScale = transform.localScale;

			// Use gray texture to create a static icon
			SpriteRenderer spriteRenderer = staticIcon.GetComponent<SpriteRenderer>();
			Texture2D texture = guiItem.GrayIcon;
			// A pivot of 0.5, 0.5 centres the sprite, and pixelSize (150) pixels per unit sets its world size
			// from the texture size.
			Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), ExtendableTrenchcoat.pixelSize);
			spriteRenderer.sprite = sprite;

			// Non rotating icon and moving icon
			staticIcon.GetComponent<GUIIconItem>().isStatic = true;
			// The gray copy joins the coat list so it is laid out with the other icons.
			trenchcoat.IconsList.Add(staticIcon);
			// Lifts the icon 2 units toward the camera for the drag; the release handler lowers it
			// by the same amount.
			this.transform.position = this.transform.position + new Vector3(0, 0, -2);
			this.isMoving = true;
			// Store the reference so the wrong icon won't move
			this.selected = gameObject;

			SoundManager.Instance.PlayClip("inventory_take", SoundGroup.GROUP.Feedback);
		}
	}

	/// <summary>
	/// Handler which handles the movement of the icon when swipe has finished on world or on some other icon
	/// </summary>
	/// <param name="g">The game object.</param>
	/// <param name="position">The release position.</param>
	private void TouchReleasedHandler(GameObject g, Vector3 position, bool isGUI) {
		// Runs on every swipe end, so any swipe anywhere stops the drag.
		this.isMoving = false;
		// Make sure we have the right icon for the action
		if(this.selected == this.gameObject) {
			SoundManager.Instance.PlayClip("inventory_take", SoundGroup.GROUP.Feedback);
			this.transform.position = this.transform.position + new Vector3(0, 0, 2);

			// See if we've released it on an icon (in which case, combine)
			GUIIconItem target = null;
			if(g != null) {
				target = g.GetComponent<GUIIconItem>();
			}

			// Defaults to true so that with no icon target the drop counts as a world drop.
			bool isTargetStatic = true;
			if(target != null) {
				isTargetStatic = target.isStatic;
			}

			// Combining needs a different, live icon; dropping onto itself or a gray copy falls
			// through to the world path.
			if(target != null && !isTargetStatic && this != target) {
				trenchcoat.IconMovementFinishedOnIcon(this, target);
			} else { //it was released on the world
				trenchcoat.IconMovementFinishedOnWorld(this, g, position);					
			}
			this.selected = null;
		}
	}

	/// <summary>
	/// Handles the OnTap for icons examine
	/// </summary>
	/// <param name="go">G.</param>
	/// <param name="v">V.</param>
	/// <param name="onGui">If set to <c>true</c> on gui.</param>
	private void HandleInputManagerInstanceOnTap(GameObject go, Vector3 v, bool onGui)
	{
		// A tap on this icon first cancels any item in use (deselects it and puts dragged icons
		// back), then may show a full-size picture for certain item names before playing the
		// examine text.
		if(go == this.gameObject) {
			// Destroying arm
			trenchcoat.CancelInUseItems();
			
			// Check first for specific items
			if(this.ReferencedItem.ItemName.Equals("RabbitPicture") && trenchcoat.RabbitsPicture != null) {
				trenchcoat.RabbitsPicture.SetActive(true);
				// Disable on any tap
				Singleton<InputManager>.Instance.OnTouch += ClosePic;
			} else if(this.ReferencedItem.ItemName.Equals("suicideNote") && trenchcoat.SuicideNote != null) {
				trenchcoat.SuicideNote.SetActive(true);

				// Disable on any tap
				Singleton<InputManager>.Instance.OnTouch += ClosePic;
			} else if(this.ReferencedItem.ItemName.Equals("Item1") && trenchcoat.DirtyMag != null) {
				trenchcoat.DirtyMag.SetActive(true);
				
				// Disable on any tap
				Singleton<InputManager>.Instance.OnTouch += ClosePic;
			}

			// Display text 
			SoundManager.Instance.PlayDialogueClip(ReferencedItem.ExamineText, OnDone);
			// The text box stays up until OnDone hides it at the end of the dialogue clip.
			Singleton<GUIManager>.Instance.StateGUIPlaying.ShowTextBox(Singleton<TextManager>.Instance.GetText(ReferencedItem.ExamineText), Color.white, null);
		}
	}

	/// <summary>
	/// Hides the text box when the dialogue clip is done.
	/// </summary>
	/// <param name="b">The sound.</param>
	private void OnDone(BasicSound b)
	{
		Singleton<GUIManager>.Instance.StateGUIPlaying.HideTextBox();
		Debug.Log ("Ended");
	}

	/// <summary>
	/// Closes the pic.
	/// </summary>
	/// <param name="g">The game object.</param>
	/// <param name="position">Position.</param>
	private void ClosePic(GameObject g, Vector3 position, bool isGUI) {
		// All three pictures are hidden because it isn't tracked which one is open.
		if(trenchcoat.RabbitsPicture != null) {
			trenchcoat.RabbitsPicture.SetActive(false);
		}
		if(trenchcoat.SuicideNote != null) {
			trenchcoat.SuicideNote.SetActive(false);
		}
		if(trenchcoat.DirtyMag != null) {
			trenchcoat.DirtyMag.SetActive(false);
		}

		// Unsubscribes itself so the next touch goes back to normal handling.
		Singleton<InputManager>.Instance.OnTouch -= ClosePic;
	}
}
