/*
 * Stores a character's color and current dialogue, which SwitchToDialogue swaps out.
 */
using UnityEngine;

public class NPC : MonoBehaviour {

	public DialogueTree.Dialogue currentDialogue;
	public Color npcColor;

	/// <summary>
	/// Overwrites the previous dialogue with no check, so null is stored too.
	/// </summary>
	public void SwitchToDialogue(DialogueTree.Dialogue newDialogue){
		currentDialogue = newDialogue;
	}
}
