/*
 * Swaps the main texture of the target object's material for the replacement texture when
 * executed.
 */
using UnityEngine;

public class ReplaceTexture : GameEvent {

    [SerializeField]
    private Texture2D replacement;

    [SerializeField]
    private GameObject toReplace;

	public override void Execute (Action.ActionData data) {
        toReplace.renderer.material.mainTexture = replacement;
	}
}
