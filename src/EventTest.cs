using System;
using UnityEngine;

/// <summary>
/// Logs its test text.
/// </summary>
public class EventTest : GameEvent
{
    [SerializeField]
    private string testText;

    public override void Execute(Action.ActionData data)
    {
        Debug.Log(testText);
    }
}
