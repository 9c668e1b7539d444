/*
 * Sets the configured NPC to a new dialogue and reports the switch to analytics under the
 * dialogue's name. A missing NPC or a dialogue of None only logs a message.
 */
using System;
using UnityEngine;

public class SwitchDialogueNPC : GameEvent {

    [SerializeField]
    private NPC npc;

    [SerializeField]
    private DialogueTree.Dialogue newDialogue;

	public override void Execute (Action.ActionData data) {
        if (npc == null)
        {
            Debug.Log("SwitchDialogueNPC: npc has not been set!");
        }
        else if (newDialogue == DialogueTree.Dialogue.None)
        {
            Debug.Log("SwitchDialogueNPC: newDialogue has not been set!");
        }
        else
        {
			Debug.Log ("FACK: newDialogue.ToString(): " + newDialogue.ToString ());
            npc.SwitchToDialogue(newDialogue);
            GameAnalyticsManager.Instance.SwitchDialogueNPC(newDialogue.ToString());
        }
	}
}
