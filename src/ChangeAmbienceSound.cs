/*
 * Switches a sound object to another clip by name when executed; with no sound object assigned it
 * does nothing.
 */
using System;
using UnityEngine;

public class ChangeAmbienceSound : GameEvent
{
    [SerializeField]
    private BasicSound soundObject;

    [SerializeField]
    private string clipName;

    public override void Execute(Action.ActionData data)
    {
        if (soundObject != null)
        {
            soundObject.ClipName = clipName;
        }
    }
}
