/*
 * Shows or hides the referenced exclamation mark object through Show.
 */
using UnityEngine;

public class ShowExclamationMark : MonoBehaviour {
	public Notebook notebook;
	public GameObject ExclamationMark;
	
	public void Show(bool active) {
		ExclamationMark.SetActive(active);
	}
}
