/*
 * Returns the opposite of HaveTriggeredEvent for the same event: true when the event is missing
 * from InformationManager's log or is logged as false.
 */
using System;
using UnityEngine;

public class HaveTriggeredEventNegated : Condition {
    public InformationManager.InformationEvent eventThatTriggers;

    public override bool IsSatisfied(Action.ActionData data)
    {
        if (Singleton<InformationManager>.Instance.eventLog.ContainsKey(eventThatTriggers))
        {
            return !Singleton<InformationManager>.Instance.eventLog[eventThatTriggers];
        }
        return true;
    }
}
