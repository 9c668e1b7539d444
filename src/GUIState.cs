using UnityEngine;

/// <summary>
/// Class for a GUI state for the GUIManager.
/// </summary>
public abstract class GUIState : FSMState<GUIManager> {
	/// <summary>
	/// Called when a button is tapped.
	/// </summary>
	/// <param name="button"> The button that wass tapped. </param>
	public abstract void OnButtonTapped(GUIButton button);

	public override void Enter(GUIManager owner) {
		base.Enter(owner);
		// The active state is the only visible GUI root; Exit hides it again.
		gameObject.SetActive(true);
	}

	public override void Exit(GUIManager owner) {
		base.Exit(owner);
		gameObject.SetActive(false);
	}
}
