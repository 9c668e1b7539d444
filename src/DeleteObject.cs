/*
 * Destroys the assigned game object when executed; subclasses can reach the field.
 */
using System;
using UnityEngine;

public class DeleteObject : GameEvent
{
    [SerializeField]
    protected GameObject deletedObject;

    public override void Execute(Action.ActionData data)
    {
        Destroy(deletedObject);
    }
}
