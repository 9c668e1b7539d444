/*
 * Toggles childToFlicker on and off at random intervals while isFlickering is true, starting the
 * loop each time this object is enabled.
 */
using UnityEngine;
using System.Collections;

public class FlickeringObject : MonoBehaviour {
	public GameObject childToFlicker;
	
	public bool isFlickering = true;
	// Use this for initialization
	void Start () {
		
	}
	void OnEnable()
	{
		if(isFlickering)
		{
			StartCoroutine(randomIntervalLoop());
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	IEnumerator randomIntervalLoop ()
	{
		while(isFlickering)
		{
			
			// Waits between 0.1-0.5 = -0.4 and 1-0.1 = 0.9 seconds, so short or negative values
			// toggle again almost at once.
			float waitValue = Random.Range(0.1f,1f) - Random.Range(0.1f,0.5f);
			yield return new WaitForSeconds(waitValue);
			
			if(childToFlicker.activeInHierarchy)
			{
				childToFlicker.SetActive(false);
			}
			else
			{
				childToFlicker.SetActive(true);
			}
		}
	}
}
