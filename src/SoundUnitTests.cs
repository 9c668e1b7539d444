/*
 * Times how long it takes to create and start amountOfSources looping AudioSources on one clip,
 * logs the result once at start, and shows the frame rate on screen.
 */
using UnityEngine;
using System.Diagnostics;

public class SoundUnitTests : MonoBehaviour {
	
	public AudioClip testClip;
	public int amountOfSources;
	
	void Start () {
		TestSoundsourceEfficiency();
	}
	
	private void TestSoundsourceEfficiency () {
		gameObject.AddComponent<AudioListener>();
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();
		for(int i = 0; i < amountOfSources; i++) {
			AudioSource source = new GameObject("source " + i).AddComponent<AudioSource>();
			source.clip = testClip;
			source.loop = true;
			source.Play();
		}
		stopWatch.Stop();
		
		UnityEngine.Debug.Log("Time elapsed: " + stopWatch.Elapsed);
	}
	
	void OnGUI() {
		// For example, a deltaTime of 0.02 seconds shows 50.
		UnityEngine.GUI.Label(new Rect(0,0,100,100),(1f/Time.deltaTime).ToString());
	}
}
