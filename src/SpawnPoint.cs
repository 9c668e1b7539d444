using UnityEngine;

/// <summary>
/// Spawn markers are visible in the editor and hidden at runtime; a Renderer is required.
/// </summary>
public class SpawnPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<Renderer>().enabled = false;
	}
}
