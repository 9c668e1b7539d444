/*
 * Hides a target object when executed, by switching off its renderer, deactivating the whole
 * object, or both, as the two flags select.
 */
using System;
using UnityEngine;

public class DeactivateObject : GameEvent
{
    [SerializeField]
    private bool deactivateObject;

    public GameObject go;

    [SerializeField]
    private bool deactivateRenderer;

    public override void Execute(Action.ActionData data)
    {
        if (deactivateRenderer)
        {
            go.renderer.enabled = false;
        }
        if (deactivateObject)
        {
            go.SetActive(false);
        }
    }
}
