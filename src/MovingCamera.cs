/*
 * Makes a camera follow the player along one world axis while it holds another axis at a fixed
 * coordinate, and only while the camera is enabled. Each frame Mathf.SmoothDamp eases the chosen
 * axis toward the player's, keeping its velocity between frames.
 */
using UnityEngine;

public class MovingCamera : MonoBehaviour {
	
	[SerializeField]
	private Transform player;
	[SerializeField]
	private float distance;
	[SerializeField]
	private int distanceAxis;
	[SerializeField]
	private int movingAxis;
	[SerializeField]
	private float smoothTime;

	private Camera camera;
	private float velocity;
	
	private float cameraMove;
	private float playerMove;
	
	void Start() {
		camera= gameObject.GetComponent<Camera>();		
	}
	
	void Update () {
		if(!camera.enabled) {
			return;
		}
		
		Vector3 newPos = new Vector3(0,0,0);
		
		switch (movingAxis) {
		case 1:
			float smoothedX = Mathf.SmoothDamp(transform.position.x, player.position.x, ref velocity, smoothTime);
			newPos = new Vector3(smoothedX, transform.position.y, transform.position.z);
			break;
		case 2:
			float smoothedY = Mathf.SmoothDamp(transform.position.y, player.position.y, ref velocity, smoothTime);
			newPos = new Vector3(transform.position.x, smoothedY, transform.position.z);
			break;
		case 3:
			float smoothedZ = Mathf.SmoothDamp(transform.position.z, player.position.z, ref velocity, smoothTime);
			newPos = new Vector3(transform.position.x, transform.position.y, smoothedZ);
			break;
		}

		// The distance value is an absolute coordinate, not an offset. For example, with
		// movingAxis 1, distanceAxis 3 and distance -10, x eases toward the player's x, z stays at
		// -10 and y is unchanged.
		switch (distanceAxis) {
		case 1:
			newPos = new Vector3(distance, newPos.y, newPos.z);
			break;
		case 2:
			newPos = new Vector3(newPos.x, distance, newPos.z);
			break;
		case 3:
			newPos = new Vector3(newPos.x, newPos.y, distance);
			break;
		}

		transform.position = newPos;
	}
}
