/*
 * Steers the player's head through a HeadLookController. Callers set look targets, and each target
 * schedules a reset to the originalForward position after timeBeforeLookAtResets seconds. While
 * the player moves, tracked through the Player's movement events hooked in Start, a repeating call
 * reapplies currentTarget. Unless a forced look is active, it then glances at a random point near
 * the head and returns. ForceStopInterval blocks the delayed glances and resets, and abort, set in
 * Start, turns most methods into no-ops.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ImportantBodyParts
{
    public GameObject spine;
    public GameObject neck;
    public GameObject head;
}

/**
 * This script is for where the player is looking
 * */
public class PlayerLookScript : MonoBehaviour
{
    public ImportantBodyParts bodyParts;

    public float timeBeforeLookAtResets = 5.0f;

    public GameObject originalForward;

    /// <summary>
    /// Seconds between updateRotationWhileMoving calls; a glance's restore waits this minus 0.1,
    /// 1.4 s, so it lands before the next call.
    /// </summary>
    private float rotUpdateRate = 1.5f;

    private bool isMoving;

    private Vector3 currentTarget;

    private GameObject currentTargetObj;

    private HeadLookController controller;
    private Player playerScript;

    private CapsuleCollider col;

    /// <summary>
    /// Set in Start when the controller's root node has no transform; the look, reset and movement
    /// handlers then do nothing.
    /// </summary>
    private bool abort;

    private bool forceLook = false;
    public bool isReset = false;

    public bool lazerBeamzPewPew = true;

    private Vector3 currentDebugLineSource;
    private Vector3 currentDebugLineDest;

    void Start()
    {
        //Find important stuff
        controller = transform.GetComponent<HeadLookController>();

        playerScript = transform.GetComponent<Player>();

        
        if (!controller.rootNode.transform)
        {
            abort = true;
        }

        // These events set isMoving, which decides whether the repeating glance does anything.
        playerScript.OnPlayerMovementStart += new Player.OnPlayerMovementStartDelegate(movementStarted);
        playerScript.OnPlayerMovementComplete += new Player.OnPlayerMovementCompleteDelegate(movementEnded);

        col = playerScript.transform.GetComponent<CapsuleCollider>();

        if (!abort)
        {
            // First call after 0.5 s, then every rotUpdateRate seconds; never started when abort
            // is set.
            InvokeRepeating("updateRotationWhileMoving", 0.5f, rotUpdateRate);
        }
    }

    public void enableHeadMovement(bool enabled)
    {
        if (enabled)
        {
            if (controller)
                controller.stahp = false;
        }
        else
        {
            // Disabling sets stahp only after 0.1 s, while enabling clears it at once, so an
            // enable within those 0.1 s is followed by the disable.
            StartCoroutine(disableHeadController(0.1f));
        }
    }

    private IEnumerator disableHeadController(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        controller.stahp = true;
    }

    void Update()
    {
        if (lazerBeamzPewPew)
        {
            Debug.DrawLine(currentDebugLineSource, currentDebugLineDest, Color.magenta);
        }
    }

    //rotate head to look at this target
    public void lookAt(Vector3 target)
    {
        if (!abort)
        {
            controller.overrideAnimation = true;
            controller.target = currentTarget = target;
            StartCoroutine(delayResetView(timeBeforeLookAtResets));
        }
    }

    //rotate head to look at this target
    public void forceLookAt(Vector3 target)
    {
        if (!abort)
        {
            // forceLook stops updateRotationWhileMoving from starting random glances until
            // movementEnded clears it.
            forceLook = true;
            controller.overrideAnimation = true;
            controller.target = currentTarget = target;
            StartCoroutine(delayResetView(timeBeforeLookAtResets));
        }
    }

    public void randomlyLookAround(bool isMoving)
    {
        
    }
    public void resetView()
    {
        if (!abort)
        {
            controller.target = currentTarget = originalForward.transform.position;
        }
    }

    public void resetViewToPoint(Vector3 target)
    {
        if (!abort)
        {
            // Flattens the point to originalForward's height, which movementEnded tests to snap
            // the view back.
            target.y = originalForward.transform.position.y;
            controller.target = currentTarget = target;

            StartCoroutine(delayResetView(timeBeforeLookAtResets));
        }
    }

    private IEnumerator delayRandomGlance(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (!forceStopInterval)
        {
            Vector3 randTarget = bodyParts.head.transform.position;
            
            // Offsets up to ±100 horizontally and -20 to +15 vertically from the head; a head at
            // (0,1,0) might give (37,-8,-90).
            randTarget.x += Random.Range(-100f, 100f);
            randTarget.y += Random.Range(-20f, 15f);
            randTarget.z += Random.Range(-100f, 100f);

            currentDebugLineSource = bodyParts.head.transform.position;
            currentDebugLineDest = randTarget;
            controller.target = randTarget;

            // Passes currentTarget as it is now, so the glance returns to the target held before
            // it.
            StartCoroutine(delayRestoreView(rotUpdateRate - 0.1f, currentTarget));
        }
    }

    private IEnumerator delayResetView(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (!forceStopInterval)
        {
            resetView();
        }
    }


    private IEnumerator delayResetViewForce(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        resetView();
    }

    private bool forceStopInterval = false;
    public bool ForceStopInterval { get { return forceStopInterval; } set { forceStopInterval = value; } }
    private IEnumerator delayRestoreView(float waitTime, Vector3 whichView)
    {
        yield return new WaitForSeconds(waitTime);
        if (!forceStopInterval)
        {
            // While moving, looks at the saved target again, which also schedules another reset;
            // when stopped, goes straight to originalForward.
            if (isMoving)
            {
                lookAt(whichView);
            }
            else
            {
                resetView();
            }
        }
    }

    private void updateRotationWhileMoving()
    {
        if (!abort)
        {
            if (isMoving && !forceStopInterval)
            {
                // Reapplies currentTarget each tick, pulling the head back from any glance before
                // a new one starts.
                controller.target = currentTarget;
                if (!forceLook)
                {
                    StartCoroutine(delayRandomGlance(0.0f));
                }
            }
        }
    }

    private void updateResetOffset()
    {
        resetView();
    }
   
    //when player starts moving
    private void movementStarted()
    {
        if (!abort)
        {
            controller.overrideAnimation = true;
            isMoving = true;
        }
    }

    //when player ends moving
    private void movementEnded()
    {
        //set controller back to using animations
        if (!abort)
        {
            controller.overrideAnimation = false;
            isMoving = false;
            isReset = false;
            forceLook = false;
            if (forceStopInterval)
            {
                // An interval that was blocked ends with a reset to originalForward 0.8 s later,
                // whatever the target.
                StartCoroutine(delayResetViewForce(0.8f));

            }
            forceStopInterval = false;

            // A target at originalForward's height, as resetViewToPoint makes, snaps back to
            // originalForward on stopping; other targets are kept.
            if (Mathf.Approximately(currentTarget.y, originalForward.transform.position.y))
            {
                controller.target = currentTarget = originalForward.transform.position;
            }
        }
    }
}
