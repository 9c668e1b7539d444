/*
 * Sets a named Animator trigger after waiting the configured number of seconds. Each Execute
 * starts its own wait, and a missing animator is skipped.
 */
using System;
using System.Collections;
using UnityEngine;

public class TriggerAnimation : GameEvent
{
    [SerializeField]
    private Animator animator;

    [SerializeField]
    private String triggerToStart;

    [SerializeField]
    private float secondsBeforeTrigger;

    public override void Execute(Action.ActionData data)
    {
        StartCoroutine(trigger());
    }

    private IEnumerator trigger()
    {
        yield return new WaitForSeconds(secondsBeforeTrigger);
        if (animator != null)
        {
            animator.SetTrigger(triggerToStart);
        }
    }
}
