/*
 * Base for scene events; Execute does nothing unless a subclass overrides it.
 */
using System;
using UnityEngine;

public class GameEvent : MonoBehaviour
{
    public virtual void Execute(Action.ActionData data)
    {
        //EMPTY BASE IMPLEMENTATION
    }
}
