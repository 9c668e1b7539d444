using UnityEngine;

public class EndDialogue : MonoBehaviour {
	// Use this for initialization
	void Start () {
        Singleton<InputManager>.Instance.OnTap += HandleInputManagerInstanceOnTap;
	}

    void HandleInputManagerInstanceOnTap(GameObject go, Vector3 v, bool onGui)
    {
        // Only taps that hit this object on the GUI layer close the dialogue; world taps and other
        // GUI objects are ignored.
        if (onGui && go == gameObject)
        {
            var dialogueGui = transform.parent.GetComponent(typeof(DialogueGUI)) as DialogueGUI;
            dialogueGui.HideDialogue();
        }
    }
}
