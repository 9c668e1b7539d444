/*
 * Runs a lights-out sequence once: it activates and plays a monologue event, waits one second,
 * then fades the screen to black at the set speed. After coroutineSpeed seconds it fades back and
 * fires the optional done trigger.
 */
using System;
using System.Collections;
using UnityEngine;

public class SwitchOffLights : GameEvent
{
    [SerializeField]
    private GameEvent playStoryMonologue15;

    [SerializeField]
    private TriggeredExternally triggeredOnDone;

    /// <summary>
    /// Set on the first Execute and never cleared, so later calls do nothing.
    /// </summary>
    bool onceOnly;

    [SerializeField]
    float switchOffLightSpeed = 10;
    [SerializeField]
    float coroutineSpeed = 0.2f;

    public override void Execute(Action.ActionData data)
    {
        if (!onceOnly)
        {
            playStoryMonologue15.gameObject.SetActive(true);
            StartCoroutine(waitForFadeOut(coroutineSpeed));
            onceOnly = true;
        }
    }

    private IEnumerator waitForFadeOut(float waitTime)
    {
        playStoryMonologue15.Execute(null);

        yield return new WaitForSeconds(1f);

        GUIManager.Instance.FadeInOutGUI.FadeIn(Color.black, switchOffLightSpeed);
        yield return new WaitForSeconds(waitTime);

        GUIManager.Instance.FadeInOutGUI.FadeOut();

        if (triggeredOnDone != null)
        {
            triggeredOnDone.Trigger();
        }
    }
}
