/*
 * Forwards GUI taps that hit this object to the GUI manager's current state's button handler.
 */
using UnityEngine;

public class GUIButton : MonoBehaviour {
	public void Start() {
		Singleton<InputManager>.Instance.OnTap += Tap;
	}

	private void Tap(GameObject target, Vector3 point, bool isGUI) {
		if (target == gameObject && isGUI) {
			((GUIState)Singleton<GUIManager>.Instance.FSM.CurrentState).OnButtonTapped(this);
		}
	}
}
