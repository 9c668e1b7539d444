/*
 * Clicking this object makes the parent's logo intro state exit.
 */
using UnityEngine;

public class InterruptLogoIntro : MonoBehaviour {
	
	void OnMouseDown()
	{
		transform.parent.GetComponent<GUIStateLogoIntro>().Exit();
	}
}
