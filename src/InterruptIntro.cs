/*
 * Clicking this object tells the parent's intro state to react.
 */
using UnityEngine;

public class InterruptIntro : MonoBehaviour {
	
	void OnMouseDown()
	{
        transform.parent.GetComponent<GUIStateIntro>().OnButtonTapped();
	}
}
