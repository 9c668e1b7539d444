using UnityEngine;

/// <summary>
/// Drag handle that stretches the coat along x and decides how many icons show, from its distance
/// to the rest position.
/// </summary>
public class MulderArm : MonoBehaviour {
	[SerializeField]
	private GameObject coat; 
	[SerializeField]
	private float iconWidth;
	/// <summary>
	/// Right-hand limit in world x; dragging is clamped between initialX and this.
	/// </summary>
	private float finalX = -250;
	private float speed = 500;
	private GameObject extendableCoat;
	private ExtendableTrenchcoat guiItemContainer;
	private Camera guiCamera;
	private bool isMoving;
	private bool isAnimating;
	private bool isExtended;
	private float initialX;
	private float initialLocalScaleX;
	private float startTime;
	private float journeyLength;
	private Vector3 startMarker;
	private Vector3 endMarker;
	private int visibleIcons;
	[SerializeField]
	private float outOfCoatOffset;
	// Flags
	private int oldIconCount;

	void Start () {
		// Miscellaneous
		guiItemContainer = gameObject.GetComponent<ExtendableTrenchcoat>();

		// Touch events
		Singleton<InputManager>.Instance.OnTap += OpenCoatFixed;
		Singleton<InputManager>.Instance.OnSwipeStart += OpenCoat;
		Singleton<InputManager>.Instance.OnSwipeEnd += SnapToGrid;

		guiCamera = Singleton<CameraManager>.Instance.GUICamera;
		// The stretch is applied to the coat's parent, scaled on x only.
		extendableCoat = coat.transform.parent.gameObject;
		initialLocalScaleX = coat.transform.localScale.x;
		// The closed position, taken once at Start, is the reference for all later open, close and
		// snap targets.
		initialX = transform.position.x;
	}
	
	void Update () {
		// Check if the arm is being dragged
		if(this.isMoving) {
			// Get camera if it's missing for any reason
			if(this.guiCamera == null) {
				this.guiCamera = Singleton<CameraManager>.Instance.GUICamera;
			}

			// Get touch position
			Vector3 touchPosition = this.guiCamera.ScreenToWorldPoint(Input.mousePosition);

			// Mostly check if touch position is in x's limits
			if(touchPosition.x > this.initialX && touchPosition.x < this.finalX) {
				// Move arm according to finger
				this.transform.position = new Vector3(touchPosition.x, this.transform.position.y, this.transform.position.z);
				// Get distance in scale of arm
				float scaleDistance = Mathf.Abs(this.initialX - touchPosition.x) / this.initialLocalScaleX;
				// Stretch arm
				this.extendableCoat.transform.localScale = new Vector3(scaleDistance + 1, this.extendableCoat.transform.localScale.y, this.extendableCoat.transform.localScale.z);
				// Get visible icons based on coat size and outOfCoat offset
				this.visibleIcons = (int)( ( scaleDistance + outOfCoatOffset ) / iconWidth);
				this.isExtended = true;
				// Refresh count of icons to show
				this.RefreshIcons();
			} else if(touchPosition.x <= this.initialX) { // Exceedes max left
				// Close automatically
				this.transform.position = new Vector3(this.initialX, this.transform.position.y, this.transform.position.z);
				this.extendableCoat.transform.localScale = new Vector3(1, this.extendableCoat.transform.localScale.y, this.extendableCoat.transform.localScale.z);
				this.visibleIcons = 0;
				this.isExtended = false;
				// Refresh count of icons to show
				this.RefreshIcons();
			} else if(touchPosition.x >= this.finalX) { // Exceedes max right
				// Fixate the resize
				this.transform.position = new Vector3(this.finalX, this.transform.position.y, this.transform.position.z);
				// Same as the in-range branch, but computed at the right limit so the stretch
				// stops growing.
				float scaleDistance = Mathf.Abs(this.initialX - this.finalX) / this.initialLocalScaleX;
				this.extendableCoat.transform.localScale = new Vector3(scaleDistance + 1, this.extendableCoat.transform.localScale.y, this.extendableCoat.transform.localScale.z);
				
				this.visibleIcons = (int)( ( scaleDistance + outOfCoatOffset ) / iconWidth);
				this.isExtended = true;
				// Refresh count of icons to show
				this.RefreshIcons();
			}
		} else if(this.isAnimating) {
			// Get difference in distance
			float distCovered = (Time.time - startTime) * speed;

			// Make sure not to divide by zero
			if(this.journeyLength != 0f && !float.IsNaN(this.journeyLength)) {
				// Vector3.Lerp clamps, so overshoot holds at endMarker and the equality check
				// below can end the animation.
				float fractionOfJourney = distCovered / this.journeyLength;
				if(!float.IsNaN(fractionOfJourney)) {
					// Move arm
					this.transform.position = Vector3.Lerp(this.startMarker, this.endMarker, fractionOfJourney);
				}
			}
			float scaleDistance = Mathf.Abs(this.initialX - this.transform.position.x) / this.initialLocalScaleX;

			// Do in between transitions 
			this.extendableCoat.transform.localScale = new Vector3(scaleDistance + 1, this.extendableCoat.transform.localScale.y, this.extendableCoat.transform.localScale.z);
			// During the animation outOfCoatOffset isn't added, so the count can differ by one
			// from the count while dragging at the same spot.
			this.visibleIcons = (int)((scaleDistance) / iconWidth);
			
			// Refresh count of icons to show
			this.RefreshIcons();

			// At the finish stop animation
			if(this.transform.position == this.endMarker) {
				this.isAnimating = false;
			}
		}
	}

	public bool IsExtended {
		get {
			return this.isExtended;
		}
	}

	/// <summary>
	/// Opens the coat and sets flag to move.
	/// </summary>
	/// <param name="g">The game object.</param>
	/// <param name="position">Position.</param>
	public void OpenCoat(GameObject g, Vector3 position, bool isGUI) {
		if(this.gameObject == g && isGUI) {
			this.isMoving = true;
			// Remembers the count at drag start so DoSnapEffect can tell whether the drag went
			// inward.
			this.oldIconCount = this.visibleIcons;
		}
	}

	/// <summary>
	/// Opens the or close the coat (Fixed value)
	/// </summary>
	/// <param name="g">The game object.</param>
	/// <param name="position">Position.</param>
	public void OpenCoatFixed(GameObject g, Vector3 position, bool isGUI) {
		if(this.gameObject == g && isGUI) {
			// Any position right of rest counts as open, so a partly opened coat closes on tap.
			if(this.transform.position.x > this.initialX) {
				this.CloseTrenchcoatEffect();
				SoundManager.Instance.PlayClip("inventory_tap", SoundGroup.GROUP.Feedback);
			} else {
				this.OpenTrenchcoatEffect();
				SoundManager.Instance.PlayClip("inventory_tap", SoundGroup.GROUP.Feedback);
			}
		}
	}
	
	/// <summary>
	/// Opens the trenchcoat.
	/// </summary>
	public void OpenTrenchcoatEffect() {
		// Touch event to auto close
		Singleton<InputManager>.Instance.OnTouch += AutoClose;

		// Know how to scale movement
		int iconsCount = guiItemContainer.IconsList.Count;
		if(iconsCount == 0) {
			// An empty coat still opens far enough for one slot.
			iconsCount = 1;
		}

		// Animation steps
		this.startTime = Time.time;
		this.startMarker = new Vector3(this.initialX, this.transform.position.y, this.transform.position.z);
		// Each icon takes iconWidth * 5 of arm travel; for example, 3 icons with iconWidth 10 give
		// 150 units.
		this.endMarker = new Vector3(this.initialX + (iconsCount * (this.iconWidth * 5)), this.transform.position.y, this.transform.position.z);
		// Zero when already at the target; Update guards that division.
		this.journeyLength = Vector3.Distance(this.startMarker, this.endMarker);
		this.isAnimating = true;
		this.isExtended = true;
	}

	/// <summary>
	/// Closes the trenchcoat.
	/// </summary>
	public void CloseTrenchcoatEffect() {
		// Animation steps
		this.startTime = Time.time;
		this.startMarker = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
		this.endMarker = new Vector3(this.initialX, this.transform.position.y, this.transform.position.z);
		this.journeyLength = Vector3.Distance(this.startMarker, this.endMarker);
		this.isAnimating = true;
		this.isExtended = false;
	}

	/// <summary>
	/// Snapes to grid.
	/// </summary>
	/// <param name="g">The game object.</param>
	/// <param name="position">Position.</param>
	public void SnapToGrid(GameObject g, Vector3 position, bool isGUI) {
		// Check if the arm is being dragged
		if(this.isMoving) {
			this.isMoving = false;

			// Check if arm has ended closed
			if(this.visibleIcons == 0) {
				// Close coat
				this.CloseTrenchcoatEffect();
			} else {
				this.DoSnapEffect();
				// Each snap adds another AutoClose handler, and AutoClose removes one per world
				// touch.
				Singleton<InputManager>.Instance.OnTouch += AutoClose;
			}
		}
	}

	/// <summary>
	/// Does the snap effect.
	/// </summary>
	public void DoSnapEffect() {
		int iconsCount = this.visibleIcons;
		// If the visible count differs from the icon count, the snap opens to the full list.
		if(this.guiItemContainer.IconsList.Count != this.visibleIcons) {
			iconsCount = this.guiItemContainer.IconsList.Count;
		}
		// A drag that ended with fewer icons showing than at its start snaps fully closed (zero
		// icons) instead.
		if(this.oldIconCount > this.visibleIcons) {
			iconsCount = 0;
		}
		
		// Animation steps
		this.startTime = Time.time;
		this.startMarker = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
		this.endMarker = new Vector3(this.initialX + (iconsCount * (this.iconWidth * 5)), this.transform.position.y, this.transform.position.z);
		this.journeyLength = Vector3.Distance(this.startMarker, this.endMarker);
		this.isAnimating = true;
		this.isExtended = iconsCount > 0;
	}

	/// <summary>
	/// Adjusts the coat depending on new amount of visible icons
	/// </summary>
	/// <param name="newSize">New size.</param>
	public void AdjustCoat(int newSize) {
		// Do this only if we are actually extended
		if(this.isExtended) {
			// Get new amount of visible icons
			this.visibleIcons = newSize;

			if(this.visibleIcons == 0) {
				// Close coat
				this.CloseTrenchcoatEffect();
			} else {
				// Animation steps
				this.startTime = Time.time;
				this.startMarker = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
				this.endMarker = new Vector3(this.initialX + (this.visibleIcons * (this.iconWidth * 5)), this.transform.position.y, this.transform.position.z);
				this.journeyLength = Vector3.Distance(this.startMarker, this.endMarker);
				this.isAnimating = true;
				this.isExtended = true;
			}
		}
	}


	
	/// <summary>
	/// Auto close the coat on touch event
	/// </summary>
	/// <param name="g">Game object</param>
	/// <param name="position">Position.</param>
	/// <param name="isGUI">If set to <c>true</c> is GUI.</param>
	private void AutoClose(GameObject g, Vector3 position, bool isGUI) {
		// Only in world;
		if(!isGUI) {
			// Close coat
			this.CloseTrenchcoatEffect();
			
			// Stop listener;
			Singleton<InputManager>.Instance.OnTouch -= AutoClose;
		}
	}

	/// <summary>
	/// Refreshes the icons in coat.
	/// </summary>
	public void RefreshIcons() {
		// Every frame while dragging or animating, the coat's visible count is pushed.
		guiItemContainer.DisplayIconsInCoat(this.visibleIcons);
	}
}
