/*
 * Drives the shader float _Amount from the horizontal distance between the player and this
 * object's offset centre. The value is 1 inside innerRadius, 0 beyond outerRadius and linear in
 * between. The player position arrives through its OnPlayerPositionUpdate event, subscribed in
 * OnEnable and removed in OnDisable.
 */
using UnityEngine;

public class HighlightObject : MonoBehaviour {
	
	[SerializeField]
	private float outerRadius = 5f;
	[SerializeField]
	private float innerRadius = 2.5f;
	[SerializeField]
	private Vector3 centerOffset = Vector3.zero;
	private float amount;
	private Vector3 playerPosition;
	private float dist;
	private Player player;

	
	void OnDrawGizmosSelected() {
		Gizmos.color = new Color(0, 1, 0, 0.2f);
		Gizmos.DrawSphere(this.transform.position + centerOffset, innerRadius);
		Gizmos.DrawSphere(this.transform.position + centerOffset, outerRadius);
	}
	
	public delegate void OnItemActivatedDelegate();
	public event OnItemActivatedDelegate OnItemActivated;
	
	void Start() {
		amount = 0;
	}
	
	void OnEnable() {
		// Only the first Player found at enable time is used; OnDisable unsubscribes from it. Taken
		// off first, so the handler that Level.Initialize added is not held twice.
		player = FindObjectOfType(typeof(Player)) as Player;
		if(player != null) {
			player.OnPlayerPositionUpdate -= PlayerPositionUpdate;
			player.OnPlayerPositionUpdate += PlayerPositionUpdate;
		}
	}

	void OnDisable() {
		if(player != null) {
			player.OnPlayerPositionUpdate -= PlayerPositionUpdate;
		}
	}
	
	public void PlayerPositionUpdate(Vector3 newPosition) {
		// Y is replaced with the centre's own height, so only horizontal distance counts.
		this.playerPosition = new Vector3(newPosition.x,
		                                  (transform.position + centerOffset).y, 
		                                  newPosition.z);
	}
	
	void Update() {
		// Objects without a renderer or material skip the update entirely.
		if(renderer == null || renderer.material == null) {
			return;
		}

		dist = Vector3.Distance(transform.position + centerOffset, this.playerPosition);
		if(dist > outerRadius) {
			amount = 0f;
		} else if(dist < innerRadius) {
			amount = 1f;
		} else {
			// With the default radii of 2.5 and 5, a distance of 3.75 gives 1 - 1.25/2.5 = 0.5.
			amount = 1f - ((dist - innerRadius) / (outerRadius - innerRadius));
		}
		
		renderer.material.SetFloat("_Amount", amount);
	}
}
