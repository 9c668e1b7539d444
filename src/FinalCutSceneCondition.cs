using System;
using UnityEngine;

public class FinalCutSceneCondition : Condition {
    public override bool IsSatisfied(Action.ActionData data)
    {
        Notebook Notebook = GetComponent<Notebook>();
        // Needs a Notebook on this same object; all four pictures must be set.
        if (Notebook.picture1 && Notebook.picture2 && Notebook.picture3 && Notebook.picture4)
        {
            return true;
        }
        return false;
    }
}
