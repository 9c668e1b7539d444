/*
 * Removes the action at a set index from an externally triggered object when this event executes.
 */
using System;
using UnityEngine;

public class DeleteAction : GameEvent
{
    [SerializeField]
    private TriggeredExternally trigger;

    [SerializeField]
    private int actionIndex;

    public override void Execute(Action.ActionData data)
    {
        trigger.RemoveAction(actionIndex);
    }
}
