using System;
using UnityEngine;

/// <summary>
/// Turns a collider and a renderer back on; either may be left unset.
/// </summary>
public class EnableObject : GameEvent
{
    [SerializeField]
    private Collider collider;

    [SerializeField]
    private Renderer renderer;

    public override void Execute(Action.ActionData data)
    {
        if (collider != null)
        {
            collider.enabled = true;
        }
        if (renderer != null)
        {
            renderer.enabled = true;
        }
    }
}
