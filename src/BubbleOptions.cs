/*
 * Shows a two-choice bubble on the GUI layer above a world point and reports the tapped choice
 * through OnInteract. Start hides the buttons and hooks OnTap to every InputManager touch. Display
 * places the bubble and turns on the buttons that match the two choices. OnTap raises the event
 * once per touch and then hides every button. Handlers stay attached until they remove themselves.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BubbleOptions : MonoBehaviour {
	public enum BubbleChoice {
		TALK = 0,
		PICK = 1,
		EXAMINE = 2,
		NONE = 3
	}
	
	public delegate void OnInteractDelegate(BubbleChoice choice);
	
	private const int X_OFFSET = 15;
	
	[SerializeField]
	private List<BubbleOptionsButton> buttons;
	
	private BubbleChoice selection1;
	private BubbleChoice selection2;

	private void Start() {
		foreach(BubbleOptionsButton b in buttons) {
			b.gameObject.SetActive(false);
		}
		
		Singleton<InputManager>.Instance.OnTouch += OnTap;
	}
	
	public event OnInteractDelegate OnInteract;
	
	public void Display(BubbleChoice choice1, BubbleChoice choice2, Vector3 position) {
		SoundManager.Instance.PlayClip("interactible_tap", SoundGroup.GROUP.Feedback);
		Vector3 screenPos = Singleton<CameraManager>.Instance.CurrentCamera.WorldToScreenPoint(position);
		Vector3 guiPos = Singleton<CameraManager>.Instance.GUICamera.ScreenToWorldPoint(screenPos);
		// The world point goes to screen space through the current camera, then into GUI-camera
		// space. The bubble sits 30 units higher, at z 1.
		transform.position = new Vector3(guiPos.x, guiPos.y + 30, 1);
		Vector3 middle = transform.position;


		BubbleChoice first, second;
		// EXAMINE goes on the left whenever exactly one choice is EXAMINE. (TALK, EXAMINE) and
		// (EXAMINE, TALK) both give first EXAMINE, second TALK.
		if(choice1 == BubbleChoice.EXAMINE && choice2 != BubbleChoice.EXAMINE) {
			first = choice1;
			second = choice2;
		} else {
			first = choice2;
			second = choice1;
		}
		
		for(int i = 0; i < buttons.Count; i++) {
			
			BubbleOptionsButton b = buttons[i];
			
			if(b.Type == first) {
				b.gameObject.SetActive(true);
				b.transform.position = middle - new Vector3(X_OFFSET,0,0);
			} else if(b.Type == second) {
				b.gameObject.SetActive(true);
				b.transform.position = middle + new Vector3(X_OFFSET,0,0);
			} else {
				b.gameObject.SetActive(false);
			}
		}
	}
	
	private void Interact(BubbleChoice choice) {
		if(OnInteract != null) {
			OnInteract(choice);
		}
	}
	
	public void OnTap(GameObject g, Vector3 position, bool isGUI) {
		
		// A tap on another interactable hides the bubble; its NONE lets the open menu's owner
		// unsubscribe, so a later choice in another menu does not run its actions too.
		if(g != null && g.GetComponent<Interactable>() != null) {
			Interact(BubbleChoice.NONE);
			foreach(BubbleOptionsButton b in buttons) {
				b.gameObject.SetActive(false);
			}
			
			return;
		}
		
		BubbleOptionsButton button = null;
		
		if(g != null) {
			button = g.GetComponent<BubbleOptionsButton>();
			// A tap on anything that is not a bubble button reports NONE.
			if(button != null) {
				Interact(button.Type);
			} else {
				Interact(BubbleChoice.NONE);
			}
		} else {
			Interact(BubbleChoice.NONE);
		}
		
		foreach(BubbleOptionsButton b in buttons) {
			b.gameObject.SetActive(false);
		}
	}
}
