/*
 * Satisfied only when eventThatTriggers is in InformationManager's event log with the value true;
 * an event that was never recorded counts as not triggered.
 */
using System;
using UnityEngine;

public class HaveTriggeredEvent : Condition {

    public InformationManager.InformationEvent eventThatTriggers;

    public override bool IsSatisfied(Action.ActionData data)
    {
        if (Singleton<InformationManager>.Instance.eventLog.ContainsKey(eventThatTriggers))
        {
            return Singleton<InformationManager>.Instance.eventLog[eventThatTriggers];
        }
        return false;
    }
}
