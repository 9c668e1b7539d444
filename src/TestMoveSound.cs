/*
 * Keyboard-driven test object that moves along each axis at speed units per second and passes its
 * transform to UpdatePosition listeners every frame.
 */
using UnityEngine;

//Testobject singleton for sound.
public class TestMoveSound : Singleton<TestMoveSound> {
	
	/// <summary>
	/// Invoked every frame after movement, even when no key is held.
	/// </summary>
	public System.Action<Transform> UpdatePosition;
	
	public float speed = 1f;
	
	void Start () {
	
	}
	
	void Update () {
		if(Input.GetKey(KeyCode.A)) {
			transform.position += Vector3.left *speed*Time.deltaTime;
		}
		
		if(Input.GetKey(KeyCode.D)) {
			transform.position += Vector3.right *speed*Time.deltaTime;
		}
		
		if(Input.GetKey(KeyCode.W)) {
			transform.position += Vector3.forward *speed*Time.deltaTime;
		}
		
		if(Input.GetKey(KeyCode.S)) {
			transform.position += Vector3.back *speed*Time.deltaTime;
		}
		
		if(Input.GetKey(KeyCode.LeftShift)) {
			transform.position += Vector3.up*speed*Time.deltaTime;
		}
		
		if(Input.GetKey(KeyCode.LeftControl)) {
			transform.position += Vector3.down*speed*Time.deltaTime;
		}
		
		if(UpdatePosition != null)
			UpdatePosition(transform);
	}
}
