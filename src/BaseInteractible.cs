/*
 * On tap, runs the examine actions if there are any; otherwise it moves the player to the object.
 * With no drag-ended actions, Start adds PossibleItems.
 */
using UnityEngine;

public class BaseInteractible : Interactable {
	void Start() {
		if(onDragEndedActions.Count == 0) {
			this.gameObject.AddComponent<PossibleItems>();	
		}
	}
	
	public override void OnTap(Player p, GameObject target, Vector3 pt, bool isGUI) {
		if(onExamineActions.Count > 0) {
			triggerActions(onExamineActions, p);
		} else {
			p.Move(this, target, pt, isGUI);
		}
	}
	
	public void AddDragEndedAction(GameEvent gameEvent) {
		this.onDragEndedActions.Add(new Action().Add(gameEvent));
	}
}
