/*
 * Sets a chosen information event's entry in the shared event log to false, undoing what
 * GlobalEventTriggered sets.
 */
using System;
using UnityEngine;

public class GlobalEventTriggeredNegated : GameEvent
{
    [SerializeField]
    private InformationManager.InformationEvent eventToTrigger;

    public override void Execute(Action.ActionData data)
    {
        InformationManager.Instance.eventLog[eventToTrigger] = false;
    }
}
