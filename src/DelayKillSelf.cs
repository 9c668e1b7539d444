using UnityEngine;

public class DelayKillSelf : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	public void KillYourself(float time)
	{
		// Destroys the whole GameObject after time seconds, not just this component.
		Destroy(gameObject, time);
	}
}
