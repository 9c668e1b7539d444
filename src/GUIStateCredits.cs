/*
 * Credits screen state: hides its object on start, and Back returns to the previous state.
 */
using UnityEngine;

public class GUIStateCredits : GUIState 
{
	void Start () 
	{
		gameObject.SetActive(false);
	}

    public override void OnButtonTapped(GUIButton button)
    {
        if (button.name == "Back")
            owner.FSM.ChangeState(owner.FSM.LastState);
    }
}
