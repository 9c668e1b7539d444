/*
 * Marks a chosen information event as having happened by setting its entry in the shared event log
 * to true.
 */
using System;
using UnityEngine;

public class GlobalEventTriggered : GameEvent
{
    [SerializeField]
    private InformationManager.InformationEvent eventToTrigger;

    public override void Execute(Action.ActionData data)
    {
        InformationManager.Instance.eventLog[eventToTrigger] = true;
    }
}
