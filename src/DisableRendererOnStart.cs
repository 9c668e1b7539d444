using UnityEngine;

public class DisableRendererOnStart : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Hides the object from its first frame while it stays active and its scripts keep
		// running.
		transform.renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
