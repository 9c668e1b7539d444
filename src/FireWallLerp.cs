using UnityEngine;

public class FireWallLerp : MonoBehaviour {

	public bool canPlay = true;
	float cutoff;
	
	float speed = 0.03f;
	float initRange;
	float maxRange = 1.1f;

	// Use this for initialization
	void Start () {
		// The cutoff starts at -0.35, but each wrap resets it to initRange, which stays 0 here.
		renderer.material.SetFloat("_Cutoff",-0.35f);
	}
	
	// Update is called once per frame
	void Update () {
	
		if(canPlay)
		{
			// At 0.03 per second, going from 0 to maxRange 1.1 takes about 37 seconds.
			cutoff +=speed * Time.deltaTime;
			
			if(cutoff>maxRange){cutoff = initRange;}
			renderer.material.SetFloat("_Cutoff",cutoff);
		}

	}
}
