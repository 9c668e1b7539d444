/*
 * On each call, finds the object tagged "Player", asks its inventory whether it holds the clue
 * textId, logs the answer and returns it; the ActionData is not used.
 */
using System;
using UnityEngine;

public class IsClueCollected : Condition
{
    [SerializeField]
    protected string textId;

    public override bool IsSatisfied(Action.ActionData data)
    {
        bool inNotebook = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().PlayerInventory.ContainsClue(textId);
        if (inNotebook)
            Debug.Log("clue in notebook");
        else
            Debug.Log(textId + " clue not in notebook.");
        return inNotebook;
    }
}
