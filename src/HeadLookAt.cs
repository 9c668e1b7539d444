/*
 * Points a HeadLookController's target at one of three places: the player's neck while something
 * is inside the view cone, a rest point ahead of the head, or a random attached point for short
 * glances. Trigger callbacks from a child view cone switch the view state. A repeating rotateHead
 * writes the neck position only while both lock flags are clear, and a coroutine loop sets
 * lockInvoke during each glance. enableHeadMovement(false) stops the glances and sets stahp on the
 * controller 0.1 s later, freezing the head.
 */
using System;
using System.Collections;
using UnityEngine;

public class HeadLookAt : MonoBehaviour
{
    /// <summary>
    /// Only InViewCone changes timing: randomIntervalLoop multiplies its wait by
    /// increaseWaitTimeFactor and divides the glance length by 2.5 in that state.
    /// </summary>
    enum ViewState { Idle, InViewCone, InDialog };

    #region VARIABLES

    public float rotationUpdateRate = 0.2f;
    public float resetViewDelay = 1.5f;
    public float randomLookRoughlyEveryXSec = 1.5f;
    public float randomLookPlusMinusRand = 0.5f;
    public float resetRandomnLookDelay = 1f;
    public float resetRandomnLookPlusMinusRand = 0.5f;

    public bool autoCalculateOriginalForward = true;
    public bool disableHeadMovement;

    public float increaseWaitTimeFactor = 2f;
    public ImportantTargetParts targetParts;

    /// <summary>
    /// True while the head should not follow the player; it starts true, so rotateHead does nothing
    /// until something enters the view cone.
    /// </summary>
    private bool lockInvoke_P = true;
    private bool canCoroutine = true;
    private HeadLookController controller;
    private GameObject player;
    private PlayerMovement moveScript;
    private PlayerLookScript lookScript;

    private ViewState currentVS;
    private bool abort = false;
    /// <summary>
    /// True during a random glance, so rotateHead does not overwrite the glance point with the neck
    /// position.
    /// </summary>
    private bool lockInvoke = false;

    #endregion VARIABLES

    #region MONOMETHODS

    void Awake()
    {
        controller = transform.GetComponent<HeadLookController>();
    }

    void Start()
    {
        if (autoCalculateOriginalForward)
        {
            // Places originalForward 2 units along the root's forward from the head; every reset
            // returns the target to this rest point.
            Vector3 pos = targetParts.headForLook.transform.position;
            pos += targetParts.root.transform.forward * 2f;
            targetParts.originalForward.transform.position = pos;
        }

        player = GameObject.FindGameObjectWithTag("Player");
        moveScript = player.GetComponent<PlayerMovement>();
        lookScript = player.GetComponent<PlayerLookScript>();

        currentVS = ViewState.Idle;

        // The public callbacks and rotateHead check abort, so without a controller or root node
        // they do nothing and rotateHead is never scheduled.
        if (!controller)
        {
            Debug.Log("ABORTING, turtle.");
            abort = true;
        }
        else if (!controller.rootNode.transform)
        {
            Debug.Log("ABORTING, turtle.");
            abort = true;
        }

        if (!abort)
        {
            // First aim after 0.5 s, then every rotationUpdateRate seconds (0.2 by default).
            InvokeRepeating("rotateHead", 0.5f, rotationUpdateRate);
        }
    }

    void OnEnable()
    {
        // On first activation OnEnable runs before Start, so controller already comes from Awake
        // and abort is still false; this branch also resets the state each time the object is
        // re-enabled.
        if (!abort && controller)
        {
            if (autoCalculateOriginalForward)
            {
                Vector3 pos = targetParts.headForLook.transform.position;
                pos += targetParts.root.transform.forward * 2f;
                targetParts.originalForward.transform.position = pos;
            }
            enableHeadMovement(!disableHeadMovement);

            controller.overrideAnimation = false;
            currentVS = ViewState.Idle;
            StartCoroutine(delayResetView(resetViewDelay));
        }
    }

    void Update()
    {
    }

    #endregion MONOMETHODS

    #region OWNMETHODS

    void rotateHead()
    {
        // Aims at the player's neck only while watching the player (lockInvoke_P clear) and not in
        // the middle of a glance (lockInvoke clear).
        if (!abort && !lockInvoke && !lockInvoke_P)
        {
            controller.target = lookScript.bodyParts.neck.transform.position;
        }
    }

    public void OnChildTriggerEnter(Collider other)
    {
        if (!abort)
        {
            Debug.Log(gameObject.name + " started to look at: " + other.gameObject.name);
            // overrideAnimation makes the controller bend from its rest pose instead of the
            // animated pose while watching.
            controller.overrideAnimation = true;
            currentVS = ViewState.InViewCone;
            lockInvoke_P = false;
        }
    }

    public void enableHeadMovement(bool enabled)
    {
        if (!abort)
        {
            if (enabled)
            {
                if (controller)
                {
                    controller.stahp = false;
                }

                canCoroutine = true;
                Debug.Log("~~~~~~~~~~~~~~~~~~~~ " + gameObject.name + " - head movement enabled.");
                controller.target = targetParts.originalForward.transform.position;

                // Stopping first keeps a single glance loop running when this is called
                // repeatedly.
                StopCoroutine("randomIntervalLoop");
                StartCoroutine("randomIntervalLoop");

                currentVS = ViewState.InViewCone;
                // Clearing lockInvoke_P here makes the head follow the player at once, even if
                // nothing is in the view cone.
                lockInvoke_P = false;
            }
            else
            {
                // randomIntervalLoop also re-checks this flag after each wait.
                canCoroutine = false;
                Debug.Log("~~~~~~~~~~~~~~~~~~~~ " + gameObject.name + " - head movement disabled (most likely due to ongoing dialog).");
                StopCoroutine("randomIntervalLoop");
                StopCoroutine("toggleLockFalse");
                currentVS = ViewState.InDialog;
                // Retargets to originalForward almost at once, then disableHeadController sets
                // stahp 0.1 s later, giving the controller a few frames to turn toward it first.
                StartCoroutine(delayResetView(0.01f));
                StartCoroutine(disableHeadController(0.1f));
            }
        }
    }

    public void OnChildTriggerExit(Collider other)
    {
        if (!abort)
        {
            // Exit goes back to Idle at once, but lockInvoke_P stays clear for resetViewDelay
            // seconds, so the head keeps tracking the player until delayResetView runs.
            controller.overrideAnimation = false;
            Debug.Log(gameObject.name + " stopped looking at: " + other.gameObject.name);
            currentVS = ViewState.Idle;
            StartCoroutine(delayResetView(resetViewDelay));
        }
    }

    #endregion OWNMETHODS

    #region COROUTINES

    IEnumerator delayResetOverrideAnim(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        controller.overrideAnimation = false;
    }

    IEnumerator delayCoroutineLoop(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        StartCoroutine("randomIntervalLoop");
    }

    IEnumerator randomIntervalLoop()
    {
        while (!abort && canCoroutine)
        {
            // The wait is randomLookRoughlyEveryXSec plus or minus up to randomLookPlusMinusRand.
            // Random.Range(-1, 1) on ints yields -1 or 0, which picks the sign. With 1.5 and 0.5
            // the wait lies between 1.0 and 2.0 s, doubled to 2.0 to 4.0 s in the view cone.
            float waitValue = (randomLookRoughlyEveryXSec + UnityEngine.Random.Range(0, randomLookPlusMinusRand) * (UnityEngine.Random.Range(-1, 1) < 0 ? -1 : 1));
            if (currentVS == ViewState.InViewCone)
            {
                waitValue = waitValue * increaseWaitTimeFactor;
            }

            yield return new WaitForSeconds(waitValue);
            // Set before retargeting so the next rotateHead tick leaves the glance point alone.
            lockInvoke = true;

            if (!abort && canCoroutine)
            {
                controller.target = getRandomPointFromList(targetParts.randomPointsAttached);
            }

            if (currentVS == ViewState.InViewCone)
            {
                // In the view cone a glance lasts 1/2.5 as long: with the defaults, 1 ± 0.5 s
                // becomes 0.2 to 0.6 s before toggleLockFalse releases it.
                StartCoroutine(toggleLockFalse((resetRandomnLookDelay + UnityEngine.Random.Range(0, resetRandomnLookPlusMinusRand) * (UnityEngine.Random.Range(-1, 1) < 0 ? -1 : 1)) / 2.5f));
            }
            else
            {
                StartCoroutine(toggleLockFalse(resetRandomnLookDelay + UnityEngine.Random.Range(0, resetRandomnLookPlusMinusRand) * (UnityEngine.Random.Range(-1, 1) < 0 ? -1 : 1)));
            }
        }
    }

    Vector3 getRandomPointFromList(GameObject[] goArr)
    {
        // Integer Random.Range excludes the upper bound, so every index can be picked; an empty
        // array throws IndexOutOfRangeException.
        return goArr[UnityEngine.Random.Range(0, goArr.Length)].transform.position;
    }

    IEnumerator toggleLockFalse(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        lockInvoke = false;

        // If the player is not being watched, the head returns to the rest point; otherwise the
        // next rotateHead tick restores the neck target.
        if (lockInvoke_P)
        {
            controller.target = targetParts.originalForward.transform.position;
        }
    }

    IEnumerator disableHeadController(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // stahp makes the controller's LateUpdate return early, leaving the bones to the
        // animation.
        controller.stahp = true;
    }

    IEnumerator delayResetView(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        lockInvoke_P = true;
        controller.target = targetParts.originalForward.transform.position;
    }

    #endregion COROUTINES
}
