using UnityEngine;

public class EndDialogue : MonoBehaviour {
	// Use this for initialization
	void Start () {
        Singleton<InputManager>.Instance.OnTap += HandleInputManagerInstanceOnTap;
	}

	// Only a manager that lives on is told; Instance would make a new one during a scene change.
	void OnDestroy () {
        InputManager input = FindObjectOfType(typeof(InputManager)) as InputManager;
        if (input != null)
        {
            input.OnTap -= HandleInputManagerInstanceOnTap;
        }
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
