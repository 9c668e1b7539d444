/*
 * Enables go's renderer, activates go, or both, depending on the two serialized flags; with
 * neither flag set it does nothing, and it never disables anything.
 */
using System;
using UnityEngine;

public class ActivateObject : GameEvent
{
    [SerializeField]
    private bool activateObject;
    [SerializeField]
    private bool activateRenderer;

    public GameObject go;
    public override void Execute(Action.ActionData data)
    {
        if (activateRenderer)
        {
            go.renderer.enabled = true;
        }
        if (activateObject)
        {
            go.SetActive(true);
        }
    }
}
