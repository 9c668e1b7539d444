/*
 * Base for tappable scene objects with three serialized action lists. A tap runs the examine
 * actions, arriving after movement runs the interact actions, and finishing a drag runs the
 * drag-ended actions with the drop point.
 */
using UnityEngine;
using System.Collections.Generic;

public class Interactable : Trigger {
		
	[SerializeField]
	protected List<Action> onInteractActions;
	
	[SerializeField]
	protected List<Action> onExamineActions;

	[SerializeField]
	protected List<Action> onDragEndedActions;

	public virtual void OnTap(Player p, GameObject target, Vector3 pt, bool isGUI) {
		triggerActions(onExamineActions, p);
	}
	
	public virtual void OnPlayerMovementEnd(Player agent) {
		triggerActions(onInteractActions, agent);
	}

	public virtual void OnDragFinished(Player agent, Vector3 endPosition) {
		triggerActionsDrag(onDragEndedActions, agent, endPosition);
	}
	
	protected void triggerActionsDrag(List<Action> list, Player agent, Vector3 position) {
		Action.ActionData data = new Action.ActionData();
		data.Add("player", agent);
		data.Add("gameobject", this.gameObject);
		// Beside the player and gameobject entries, drag actions also receive the drop point under
		// hitposition.
		data.Add("hitposition", position);

		foreach(Action a in list) {
			a.Triggered(data);
		}
	}

	/// <summary>
	/// True once at least one drag-ended action is set.
	/// </summary>
	public bool HasDraggableActions() {
		return this.onDragEndedActions.Count > 0;
	}
}
