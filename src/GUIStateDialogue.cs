using UnityEngine;

/// <summary>
/// Class to be used when in 'dialogue' state.
/// </summary>
[RequireComponent(typeof(DialogueGUI))]
public class GUIStateDialogue : GUIState {
	/// <summary>
	/// Property to access the DialogueGUI in the same gameobject.
	/// </summary>
	public DialogueGUI dialogueGUI { get; private set; }

	/// <summary>
	/// Intialization of the state. It finds references
	/// and disables the oject.
	/// </summary>
	private void Start() {
		// Hidden at startup so the dialogue GUI appears only when its state is entered.
		gameObject.SetActive(false);
		// Cached once here, so dialogueGUI is null until Start has run.
		dialogueGUI = GetComponent(typeof(DialogueGUI)) as DialogueGUI;
	}

	/// <summary>
	/// Not implemented.
	/// </summary>
	/// <param name="button"> The button that was tapped. </param>
	public override void OnButtonTapped(GUIButton button) {
		// no buttons in this GUI
	}
}
