/*
 * Clones prefab and parents the clone under addToTransform; when that field is unset, it uses this
 * component's own parent, so the clone becomes a sibling.
 */
using System;
using UnityEngine;

public class AddPrefab : GameEvent
{
    [SerializeField]
    protected GameObject prefab;
    [SerializeField]
    protected Transform addToTransform;

    public override void Execute(Action.ActionData data)
    {
        GameObject clone =
            Instantiate(prefab) as GameObject;

        if (addToTransform == null)
        {
            clone.transform.parent = transform.parent;
        }
        else
        {
            clone.transform.parent = addToTransform;
        }
    }
}
