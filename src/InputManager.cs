using UnityEngine;

/// <summary>
/// Reads mouse button 0 or the first touch and raycasts once on press. Release, tap, double-tap,
/// hold and swipe events reuse that stored hit, which only the hold and drag repeats refresh. The
/// bool sent with every event tells listeners whether the GUI camera was the one used.
/// </summary>
public class InputManager : Singleton<InputManager>
{
    /// <summary>
    /// This one value sets three limits: how long a press must last to count as a hold, the longest
    /// press still reported as a tap, and the window after a tap in which a second release counts
    /// as a double tap.
    /// </summary>
    public float touchTimeBeforeItBecomesHold = 0.5f;
    /// <summary>
    /// Sets how often prevMousePosition is refreshed. Mouse movement in Update is measured against
    /// that refreshed position, so it spans up to this many seconds. The interval is read once in
    /// Start, so later changes have no effect.
    /// </summary>
    public float checkForMouseMovementEveryXSeconds = 0.25f;
    public float mouseDragDistancePxThreshold = 5f;
    public float calculateDragRaycastsEveryXSec = 0.4f;
    public float calculateHoldRaycastsEveryXSec = 0.4f;
    public bool onWorldTouchEnabled = true;
    public bool onGUITouchEnabled = true;
    public bool onAllInputEnabled = true;
    public bool onTouchHoldEnabled = true;
    public bool onTouchHoldOngEnabled = true;
    public bool onSwipeEnabled = true;

    // Touch events. Will pass on the GO intersected/hit by the ray on touch/hold/release if available, or null (Position -> Vector3.zero)
    public event System.Action<GameObject, Vector3, bool> OnTouch; // Will fire eg. 'OnTouch' function on the GO(s) touched
    public event System.Action<GameObject, Vector3, bool> OnTouchHold; // Will fire eg. 'OnTouchHold' function after a 'touchTimeBeforeItBecomesHold' (sec) time
    public event System.Action<GameObject, Vector3, bool> OnTouchHoldOngoing; // Will fire eg. 'OnTouchHoldOngoing' function (Repeating) on the GO 
    public event System.Action<GameObject, Vector3, bool> OnTouchReleased; // Will fire eg. 'OnTouchReleased' function on the GO after touch pad is released

    public event System.Action<GameObject, Vector3, bool> OnTap;
    public event System.Action<GameObject, Vector3, bool> OnDoubleTap;

    // Swipe events
    public event System.Action<GameObject, Vector3, bool> OnSwipeStart;
    public event System.Action<GameObject, Vector3, bool> OnSwipeOngoing; // Repeating
    public event System.Action<GameObject, Vector3, bool> OnSwipeEnd; // Will fire eg. 'OnSwipeEnd' function when touch is released

    /// <summary>
    /// Chooses the movement test in Update: pixel distance for the mouse when true, touch phase
    /// when false.
    /// </summary>
    private bool Platform_Mouse_and_Keyboard;
    private GameObject player;
    private PlayerLookScript playerLookScript;
    private CapsuleCollider col;
    /// <summary>
    /// Holds the object that received OnSwipeStart and its layer before it was moved to layer 2.
    /// This lets drag raycasts see what lies behind it; SwipeEnded puts the layer back.
    /// </summary>
    private GameObject swipeStartObject;
    private int swipeStartObjectLayer;

    private bool isMouseDownSwipe;
    private bool isMouseDownHold;
    private bool isMouseDownHoldOngoing;
    private bool didSwipe;
    private float mouseDownTime;
    private float oneTapTime;
    private bool doubletapped;

    // Mouse action checks:
    private Vector2 prevMousePosition;
    // Input detect
    private Ray_Scrn2World ray_Scrn2World = new Ray_Scrn2World();
    /// <summary>
    /// Active mask for every raycast, swapped between the two presets below by makePlayerTouchable.
    /// It starts equal to layerMaskWP.
    /// </summary>
    private int layerMask = -9437189;
    private int layerMaskWP = -9437189;
    private int layerMaskWOP = -8388613;

    // Current ongoing touch to determine hold or drag
    private bool isCurrentGUI;

    private void Start()
    {
        // Invoke repeating to set pos
        InvokeRepeating("checkForMouseMovement", 0.5f, checkForMouseMovementEveryXSeconds);
    }

    /// <summary>
    /// Until this runs, playerLookScript is null and throwTouch skips the look logic. The player
    /// needs a CapsuleCollider, because throwTouch uses its height.
    /// </summary>
    public void SetPlayer(Player p)
    {
        player = p.gameObject;
        playerLookScript = player.GetComponent<PlayerLookScript>();
        col = player.transform.GetComponent<CapsuleCollider>();
    }

    // Fire delegates when Touch happens
    void Touched(GameObject target, Vector3 touchPoint)
    {
        // If listeners is attached
        if (OnTouch != null)
        {
            OnTouch(target, touchPoint, isCurrentGUI);
        }
    }

    // Fire delegates when Touch happens
    void Held(GameObject target, Vector3 touchPoint)
    {
        // If listeners is attached
        if (OnTouchHold != null && onTouchHoldEnabled)
        {
            OnTouchHold(target, touchPoint, isCurrentGUI);
        }
    }

    // Fire delegates when Touch happens
    void HeldOngoing(GameObject target, Vector3 touchPoint)
    {
        // If listeners is attached
        if (OnTouchHoldOngoing != null && onTouchHoldOngEnabled)
        {
            OnTouchHoldOngoing(target, touchPoint, isCurrentGUI);
        }
    }

    // Fire delegates when Swipe happens
    void SwipeStarted(GameObject target, Vector3 touchPoint)
    {
        // If listeners is attached
        if (OnSwipeStart != null && onSwipeEnabled)
        {
            swipeStartObject = target;
            OnSwipeStart(target, touchPoint, isCurrentGUI);
            // The layer is changed only after the listeners run, so they still see the object's
            // own layer.
            if (swipeStartObject)
            {
                swipeStartObjectLayer = swipeStartObject.layer;
                swipeStartObject.layer = 2; //ignore raycast
            }
        }
    }

    // Fire delegates when Swipe happens
    void SwipeOngoing(GameObject target, Vector3 touchPoint)
    {
        // If listeners is attached
        if (OnSwipeOngoing != null && onSwipeEnabled)
        {
            OnSwipeOngoing(target, touchPoint, isCurrentGUI);
        }
    }

    // Fire delegates when release happens
    void SwipeEnded(GameObject target, Vector3 touchPoint)
    {
        // Detect listeners of event
        if (OnSwipeEnd != null && onSwipeEnabled)
        {
            OnSwipeEnd(target, touchPoint, isCurrentGUI);
        }
        if (swipeStartObject)
        {
            // Puts the saved layer back whether or not anyone listens to the end.
            swipeStartObject.layer = swipeStartObjectLayer;
            swipeStartObject = null;
        }
    }

    // Fire delegates when release happens
    void Released(GameObject target, Vector3 touchPoint)
    {
        // Detect listeners of event
        if (OnTouchReleased != null)
        {
            OnTouchReleased(target, touchPoint, isCurrentGUI);
        }
    }

    // Fire delegates when Tap happens
    void Tapped(GameObject target, Vector3 touchPoint)
    {
        // Detect listeners of event
        if (OnTap != null)
        {
            OnTap(target, touchPoint, isCurrentGUI);
        }
    }

    void DoubleTapped(GameObject target, Vector3 touchPoint)
    {
        if (OnDoubleTap != null)
        {
            // If listeners is attached
            OnDoubleTap(target, touchPoint, isCurrentGUI);
        }
    }

    void Update()
    {
        if (onAllInputEnabled)
        {
            // On mouse down / Finger on pad
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                prevMousePosition = Input.mousePosition;
                // This is the only raycast made on press. Every later event of this touch uses its
                // hit, and it also fires OnTouch.
                castScreen2World(false);

                // Set up general states
                isMouseDownHold = true;
                isMouseDownSwipe = true;
                mouseDownTime = Time.time;
            }
            // On mouse up / Finger lifted
            else if (Input.GetMouseButtonUp(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                #region Raycasting
                if (ray_Scrn2World.hit.transform)
                {
                    Released(ray_Scrn2World.hit.transform.gameObject, ray_Scrn2World.hit.point);
                }
                else
                {
                    Released(null, Vector3.zero);
                }
                #endregion

                // Reset states and temp vars
                isMouseDownHold = false;
                isMouseDownHoldOngoing = false;

                CancelInvoke("calculateHoldRaycastsRepeating");

                isMouseDownSwipe = false;


                // The release after a double tap only clears the flag and is then judged as a
                // plain tap. A third quick tap therefore starts a new pair instead of firing a
                // second double tap.
                if (doubletapped)
                {
                    doubletapped = false;
                }
                // Detect doubletap
                else if (Time.time - oneTapTime < touchTimeBeforeItBecomesHold)
                {
                    doubletapped = true;

                    #region Raycasting
                    if (ray_Scrn2World.hit.transform)
                    {
                        DoubleTapped(ray_Scrn2World.hit.transform.gameObject, ray_Scrn2World.hit.point);
                    }
                    else
                    {
                        DoubleTapped(null, Vector3.zero);
                    }
                    #endregion
                    doubletapped = true;
                }

                // Single tap direct release
                if (!doubletapped && Time.time - mouseDownTime < touchTimeBeforeItBecomesHold)
                {
                    #region Raycasting
                    if (ray_Scrn2World.hit.transform)
                    {
                        Tapped(ray_Scrn2World.hit.transform.gameObject, ray_Scrn2World.hit.point);
                    }
                    else
                    {
                        Tapped(null, Vector3.zero);
                    }
                    #endregion
                    // Only single taps set this, so the double-tap window always starts at the
                    // previous tap's release.
                    oneTapTime = Time.time;
                }

                // If swipe X IS - fire 'SwipeEnd'
                if (didSwipe)
                {
                    #region Raycasting
                    if (ray_Scrn2World.hit.transform)
                    {
                        SwipeEnded(ray_Scrn2World.hit.transform.gameObject, ray_Scrn2World.hit.point);
                    }
                    else
                    {
                        SwipeEnded(null, Vector3.zero);
                    }
                    #endregion
                    CancelInvoke("calculateDragRaycastsRepeating");
                    didSwipe = false;
                }
            }

            // Swipe detection
            if ((Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Stationary) && !Platform_Mouse_and_Keyboard) ||
                (Platform_Mouse_and_Keyboard && Input.GetMouseButton(0) && compareVector2WithThreshold(Input.mousePosition, prevMousePosition, mouseDragDistancePxThreshold)))
            {
                // If current touch is not a mouseDown and hold of X sec - then invoke hold event repeating
                if (isMouseDownHold && Time.time - mouseDownTime > touchTimeBeforeItBecomesHold)
                {
                    isMouseDownHold = false;
                    isMouseDownHoldOngoing = true;

                    // Start invoke repeating calling...
                    InvokeRepeating("calculateHoldRaycastsRepeating", 0f, calculateHoldRaycastsEveryXSec);

                    #region Raycasting
                    if (ray_Scrn2World.hit.transform)
                    {
                        Held(ray_Scrn2World.hit.transform.gameObject, ray_Scrn2World.hit.point);
                    }
                    else
                    {
                        Held(null, Vector3.zero);
                    }
                    #endregion
                }
            }
            else if ((Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Moved) && !Platform_Mouse_and_Keyboard) ||
                     (Platform_Mouse_and_Keyboard && Input.GetMouseButton(0) && !compareVector2WithThreshold(Input.mousePosition, prevMousePosition, mouseDragDistancePxThreshold)))
            {
                // This is called 'SwipeStart' call
                if (isMouseDownSwipe)
                {
                    // Abort hold validation...
                    isMouseDownHold = false;
                    isMouseDownHoldOngoing = false;

                    // Stop hold repeating
                    CancelInvoke("calculateHoldRaycastsRepeating");

                    // Start invoke repeating calling...
                    InvokeRepeating("calculateDragRaycastsRepeating", 0f, calculateDragRaycastsEveryXSec);

                    // Reset to false 
                    didSwipe = true;
                    isMouseDownSwipe = false;

                    #region Raycasting
                    if (ray_Scrn2World.hit.transform)
                    {
                        SwipeStarted(ray_Scrn2World.hit.transform.gameObject, ray_Scrn2World.hit.point);
                    }
                    else
                    {
                        SwipeStarted(null, Vector3.zero);
                    }
                    #endregion
                }
                else if (didSwipe)
                {
                    #region Raycasting
                    if (ray_Scrn2World.hit.transform)
                    {
                        SwipeOngoing(ray_Scrn2World.hit.transform.gameObject, ray_Scrn2World.hit.point);
                    }
                    else
                    {
                        SwipeOngoing(null, Vector3.zero);
                    }
                    #endregion
                }
            }
        }
    }

    /// <summary>
    /// Tries the GUI camera first and falls back to the world camera only on a miss with world
    /// touch enabled. isSwipe true suppresses OnTouch, so the repeats only refresh the hit and the
    /// gaze.
    /// </summary>
    void castScreen2World(bool isSwipe)
    {
        if (onGUITouchEnabled && onAllInputEnabled)
        {
            if (!testCameraTrace(CameraManager.Instance.GUICamera, isSwipe) && onWorldTouchEnabled)
            {
                isCurrentGUI = false;
                testCameraTrace(CameraManager.Instance.CurrentCamera, isSwipe);
                throwTouch(isSwipe);
            }
            else
            {
                isCurrentGUI = true;
                throwTouch(isSwipe);
            }
        }
        else if (onWorldTouchEnabled && onAllInputEnabled)
        {
            testCameraTrace(CameraManager.Instance.CurrentCamera, isSwipe);
            isCurrentGUI = false;
            throwTouch(isSwipe);
        }
    }

    void throwTouch(bool isSwipe)
    {
        // Method to do awesome "Look at thing" script
        if (ray_Scrn2World.hit.transform && playerLookScript)
        {
            // Hits above a third of the collider height below the player's pivot make the player
            // look; lower hits reset the view. E.g. pivot y 0 and height 1.8 give a threshold of
            // -0.6.
            if (ray_Scrn2World.hit.point.y > player.transform.position.y - col.height / 3f)
            {
                // Interactables get a forced look that also stops the look script's interval; any
                // other hit gets the normal look.
                if ((ray_Scrn2World.hit.transform.gameObject.GetComponent<BubbleInteractable>()) || ray_Scrn2World.hit.transform.gameObject.GetComponent<BaseInteractible>())
                {
                    playerLookScript.isReset = false;

                    playerLookScript.ForceStopInterval = true;

                    playerLookScript.forceLookAt(ray_Scrn2World.hit.point);
                }
                else
                {
                    playerLookScript.isReset = false;
                    playerLookScript.lookAt(ray_Scrn2World.hit.point);
                }
            }
            else
            {
                playerLookScript.resetViewToPoint(ray_Scrn2World.hit.point);
            }
        }

        if (!isSwipe)
        {
            // Send to relevant receiver (GO(s) hit by the ray)
            if (ray_Scrn2World.hit.transform)
            {
                Touched(ray_Scrn2World.hit.transform.gameObject, ray_Scrn2World.hit.point);
            }
            else
            {
                Touched(null, Vector3.zero);
            }
        }
    }

    /// <summary>
    /// The new mask applies from the next raycast on.
    /// </summary>
    public void makePlayerTouchable(bool touchable)
    {
        if (touchable)
            layerMask = layerMaskWP;
        else
            layerMask = layerMaskWOP;
    }

    /// <summary>
    /// Falls back to Camera.main when no camera is given. The ray starts from the first touch, or
    /// from the mouse when there is no touch, and reaches 100 units. On a miss hit has no
    /// transform, so events get null and Vector3.zero.
    /// </summary>
    bool testCameraTrace(Camera currCam, bool isSwipe)
    {
        if (!currCam)
        {
            currCam = Camera.main;
            Debug.Log("[ACHTUNG]: Current camera, and/or GUI camera not received from CameraManager! Using Camera.main as fallback.");
        }

        // Check for number of ray inputs here
        if (Input.touchCount > 0)
        {
            ray_Scrn2World.ray = currCam.ScreenPointToRay(Input.GetTouch(0).position);
        }
        else
        {
            ray_Scrn2World.ray = currCam.ScreenPointToRay(Input.mousePosition);
        }

        if (Physics.Raycast(ray_Scrn2World.ray, out ray_Scrn2World.hit, 100f, layerMask))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True means the pointer has not moved; a distance exactly equal to the threshold still counts
    /// as not moved.
    /// </summary>
    bool compareVector2WithThreshold(Vector2 a, Vector2 b, float threshold)
    {
        if (Vector2.Distance(a, b) > threshold)
        {
            return false;
        }
        return true;
    }


    private void calculateDragRaycastsRepeating()
    {
        castScreen2World(true);
    }


    /// <summary>
    /// Recasts before firing so HeldOngoing reports what is under the pointer now. The flag check keeps
    /// it silent once the hold has ended.
    /// </summary>
    private void calculateHoldRaycastsRepeating()
    {
        castScreen2World(true);
        if (isMouseDownHoldOngoing)
        {
            #region Raycasting
            if (ray_Scrn2World.hit.transform)
            {
                HeldOngoing(ray_Scrn2World.hit.transform.gameObject, ray_Scrn2World.hit.point);
            }
            else
            {
                HeldOngoing(null, Vector3.zero);
            }
            #endregion
        }
    }

    /// <summary>
    /// Mouse movement is judged against this periodic snapshot, not against the previous frame.
    /// </summary>
    private void checkForMouseMovement()
    {
        prevMousePosition = Input.mousePosition;
    }

    /// <summary>
    /// Struct field updated in place through the out argument of Physics.Raycast.
    /// </summary>
    private struct Ray_Scrn2World
    {
        public Ray ray;
        public RaycastHit hit;
    }
}
