/*
 * Runs its actions repeatedly on a timer, with no player in the data. The countdown restarts at
 * updateInterval on enable and after each run, so with 0.5 the actions fire about twice a second.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UpdatedTrigger : Trigger
{
    [SerializeField]
    protected List<Action> triggeredActions;
    protected float currentUpdateTimer;

    [SerializeField]
    protected float updateInterval = 0.5f;

    private void OnEnable()
    {
        currentUpdateTimer = updateInterval;
    }

    private void Update()
    {
        currentUpdateTimer -= Time.deltaTime;
        if (currentUpdateTimer < 0)
        {
            currentUpdateTimer = updateInterval;
            triggerActions(triggeredActions, null);
        }
    }
}
