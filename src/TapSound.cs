/*
 * Plays this sound at each tapped world position, ignoring taps on GUI; Initialize must run to
 * subscribe.
 */
using UnityEngine;

public class TapSound : BasicSound {
	
	
	public override void Initialize(Player p) {
		base.Initialize(p);
		InputManager.Instance.OnTap += OnTapHandler;
	}
	
	protected void OnTapHandler(GameObject touched, Vector3 position, bool onGui) {
		if(onGui)
			return;
		transform.position = position;
		PlaySound();
	}
}
