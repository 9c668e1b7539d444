/*
 * Satisfied only when all four picture flags are set on the Notebook attached to this same object;
 * the ActionData is not used.
 */
using System;
using UnityEngine;

public class FinalCutSceneCondition : Condition {
    public override bool IsSatisfied(Action.ActionData data)
    {
        Notebook notebook = GetComponent<Notebook>();
        if (notebook.picture1 && notebook.picture2 && notebook.picture3 && notebook.picture4)
        {
            return true;
        }
        return false;
    }
}
