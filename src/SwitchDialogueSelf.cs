/*
 * Switches the dialogue of the NPC that the action data passes in under the npc key, rather than
 * of an NPC set in the inspector. A missing entry logs an error. A null or non-NPC value, or a
 * dialogue of None, only logs a message.
 */
using System;
using UnityEngine;

public class SwitchDialogueSelf : GameEvent {
    [SerializeField]
    private DialogueTree.Dialogue newDialogue;

	public override void Execute (Action.ActionData data) {
        if (data.ContainsKey("npc"))
        {
            NPC npc = data.Get("npc") as NPC;

            if (npc == null)
            {
                Debug.Log("SwitchDialogueSelf: Could not find NPC script!");
            }
            else if (newDialogue == DialogueTree.Dialogue.None)
            {
                Debug.Log("SwitchDialogueSelf: newDialogue has not been set!");
            }
            else
            {
                Debug.Log("SWITCHING DIALOGUE!");
                npc.SwitchToDialogue(newDialogue);
            }
        }
        else
        {
			Debug.LogError("SwitchDialogueSelf: NPC missing from action");
        }
	}
}
