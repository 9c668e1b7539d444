/*
 * Runs the serialized action list each time the component is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseOnEnable : MonoBehaviour {

	[SerializeField]
	protected List<Action> onEnableActions;
	
	void OnEnable() {
		triggerActions(onEnableActions, null);
	}
	
	/// <summary>
	/// Puts the player and this object into the data under fixed keys. OnEnable passes a null
	/// player.
	/// </summary>
	protected void triggerActions(List<Action> list, Player agent) {
		Action.ActionData data = new Action.ActionData();
		data.Add("player", agent);
		data.Add("gameobject", this.gameObject);
		
		foreach(Action a in list) {
			a.Triggered(data);
		}
	}
}
