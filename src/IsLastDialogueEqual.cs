/*
 * Satisfied when the dialogue GUI's LastDialogue equals toThisDialogue under the == operator; the
 * ActionData is not used.
 */
using System;
using UnityEngine;

public class IsLastDialogueEqual : Condition {

    [SerializeField]
    protected DialogueTree.Dialogue toThisDialogue;

    public override bool IsSatisfied(Action.ActionData data)
    {
        if (Singleton<GUIManager>.Instance.StateGUIDialogue.dialogueGUI.LastDialogue == toThisDialogue)
        {
            return true;
        }
        return false;
    }
}
