/*
 * Runs its action list when other code calls Trigger, with no player in the action data.
 * RemoveAction drops an action by its list index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TriggeredExternally : Trigger {
    [SerializeField]
    private List<Action> triggeredActions;

    public void Trigger()
    {
        triggerActions(triggeredActions, null);
    }

    public void RemoveAction(int index)
    {
        triggeredActions.RemoveAt(index);
    }
}
