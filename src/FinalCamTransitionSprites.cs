/*
 * Drives the closing sprite transition. Execute, or enabling with enableAutoStartDemo, shows three
 * sprite objects and hides the parrot room. After delayBeforeF1rstFades, Update lowers the first
 * sprite's alpha each frame. When it reaches zero, a coroutine waits waitAfterF1rstFade and then
 * lets the second object's paper-fire animator play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinalCamTransitionSprites : GameEvent
{
    public GameObject f1rst;
    public float waitAfterF1rstFade;
    public GameObject second;
    public GameObject third;
    public GameObject parrotRoomToDisable;

    public float delayBeforeF1rstFades = 0.5f;
    public float f1rstFadeSpeed = 0.1f;

    private float alpha_f1rst = 1.0f;

    /// <summary>
    /// Phase shared by the coroutines and Update: 1 is waiting to fade, 2 is fading and 3 is faded.
    /// Only 2 does work in Update.
    /// </summary>
    private int state;

    public bool enableAutoStartDemo = false;


    void Start ()
    {
        
    }

    void OnEnable ()
    {
        if(enableAutoStartDemo)
        {
            f1rst.SetActive(true);
            second.SetActive(true);
            third.SetActive(true);
            parrotRoomToDisable.SetActive(false);

            state = 1;
            StartCoroutine(delayStartTransitions(delayBeforeF1rstFades));
        }
    }
    
    void Update ()
    {
        if (state == 2)
        {
            // This is frame-rate independent: at the default 0.1 per second, the sprite goes from
            // opaque to clear in about 10 seconds.
            alpha_f1rst -= f1rstFadeSpeed * Time.deltaTime;

            if (alpha_f1rst < 0.0f)
            {
                alpha_f1rst = 0.0f;
                // Leaving state 2 at once keeps the paper-fire coroutine from being started again
                // on the next frame.
                state = 3;

                StartCoroutine(delayStartPaperFire(waitAfterF1rstFade));
            }

            Color tmp = f1rst.renderer.material.color;
            tmp.a = alpha_f1rst;
            f1rst.renderer.material.color = tmp;
        }
    }

    //GameEvents Rare to have to Change the Execute Method
    public override void Execute(Action.ActionData data)
    {
        f1rst.SetActive(true);
        second.SetActive(true);
        third.SetActive(true);
        parrotRoomToDisable.SetActive(false);
        
        state = 1;
        StartCoroutine(delayStartTransitions(delayBeforeF1rstFades));
    }

    private IEnumerator delayStartTransitions(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        alpha_f1rst = 1.0f;
        state = 2;
    }

    private IEnumerator delayStartPaperFire(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        second.GetComponent<PaperFireAnimator>().canPlay = true;
        Debug.Log("Test");
    }
}
