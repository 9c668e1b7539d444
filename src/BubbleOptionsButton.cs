/*
 * Holds the inspector-set choice that BubbleOptions reports when this button is tapped.
 */
using UnityEngine;

public class BubbleOptionsButton : MonoBehaviour {
	
	[SerializeField]
	private BubbleOptions.BubbleChoice type;
	
	public BubbleOptions.BubbleChoice Type {
		get {
			return type;
		}
	}
}
