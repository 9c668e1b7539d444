/*
 * Writes its serialized text to the Unity console when executed; subclasses reuse the text field.
 */
using System;
using UnityEngine;

public class ConsoleLog : GameEvent
{
    [SerializeField]
    protected string text;

    public override void Execute(Action.ActionData data)
    {
        Debug.Log(text);
    }
}
