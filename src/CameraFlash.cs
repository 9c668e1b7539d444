/*
 * Produces a double white flash once. The first Execute starts a coroutine that waits delayFlash
 * seconds, then fades to white and back twice, 0.2 seconds per step.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CameraFlash : GameEvent
{
    [SerializeField]
    private float cameraFlashSpeed = 10.0f;

    [SerializeField]
    private float delayFlash = 1.8f;

    [SerializeField]
    private float coroutineSpeed = 0.2f;

    /// <summary>
    /// Set when the flash starts and never reset, so each instance flashes at most once.
    /// </summary>
    private bool onceOnly = false;

    public override void Execute(Action.ActionData data)
    {
        if (!onceOnly)
        {
            StartCoroutine(waitForFadeOut(0.2f, delayFlash));
            onceOnly = true;
        }
    }

    /// <summary>
    /// With the defaults, the first fade-in is at 1.8 s and the last fade-out is issued at 2.4 s
    /// (1.8 + 3 × 0.2).
    /// </summary>
    private IEnumerator waitForFadeOut(float waitTime, float delayFlash)
    {
        yield return new WaitForSeconds(delayFlash);
        GUIManager.Instance.FadeInOutGUI.FadeIn(Color.white, cameraFlashSpeed);

        yield return new WaitForSeconds(waitTime);
        GUIManager.Instance.FadeInOutGUI.FadeOut();

        yield return new WaitForSeconds(waitTime);
        
        GUIManager.Instance.FadeInOutGUI.FadeIn(Color.white, cameraFlashSpeed);

        yield return new WaitForSeconds(waitTime);
        GUIManager.Instance.FadeInOutGUI.FadeOut();
    }
}
