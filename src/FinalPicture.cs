/*
 * Locks input for a set delay, then opens the in-game menu GUI state, logs an analytics checkpoint
 * and restores input.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class FinalPicture : GameEvent
{
    [SerializeField]
    private float delay;


    public override void Execute(Action.ActionData data)
    {
        StartCoroutine(work());
    }

    private IEnumerator work()
    {
        // Input stays off for the whole delay, so the player can't act before the menu appears.
        InputManager.Instance.onAllInputEnabled = false;

        
        yield return new WaitForSeconds(delay);

        GUIManager.Instance.FSM.ChangeState(GUIManager.Instance.StateGUIIngameMenu);

        GameAnalyticsManager.Instance.Checkpoint("FinalPicture");
        InputManager.Instance.onAllInputEnabled = true;
    }
}
