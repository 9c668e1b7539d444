/*
 * Reports whether this component is enabled on an active object, tracked through OnEnable and
 * OnDisable; it reads false before the first enable.
 */
using System;
using UnityEngine;

public class IsActivatedInHierarchy : Condition {

    bool isActive;

    void OnEnable()
    {
        isActive = true;
    }

    void OnDisable()
    {
        isActive = false;
    }

    public override bool IsSatisfied(Action.ActionData data)
    {
        return isActive;
    }
}
