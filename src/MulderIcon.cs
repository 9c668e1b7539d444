using UnityEngine;

/// <summary>
/// Tapping this object forwards to the arm as if the arm itself was tapped.
/// </summary>
public class MulderIcon : MonoBehaviour {
	[SerializeField]
	private MulderArm arm;

	// Use this for initialization
	void Start () {
		// Open and close arm of the coat
		Singleton<InputManager>.Instance.OnTap += OpenCloseCoat;
	}

	void OnDestroy() {
		if(Singleton<InputManager>.Instance != null) {
			// Open and close arm of the coat
			Singleton<InputManager>.Instance.OnTap -= OpenCloseCoat;
		}
	}

	/// <summary>
	/// Opens the close coat.
	/// </summary>
	/// <param name="g">The game object.</param>
	/// <param name="position">Position.</param>
	public void OpenCloseCoat(GameObject g, Vector3 position, bool isGUI) {
		// Check if it's the right object
		if(this.gameObject == g && this.arm != null) {
			// The arm's own object is passed so OpenCoatFixed's object check matches; isGUI is
			// passed through unchanged, so a non-GUI tap is ignored.
			this.arm.OpenCoatFixed(this.arm.gameObject, position, isGUI);
		}
	}
}
