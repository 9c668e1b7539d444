/*
 * Picks a random pitch multiplier between two semitone offsets; for example, Get(-12, 12) gives a
 * value between about 0.5 and 2.
 */
using UnityEngine;

public class SoundPitchRandomizer : MonoBehaviour {
	
	private const float semitoneToPitch = 1.05946f;
	
	//Returns a random pitch.
	public static float Get (float minSemitone, float maxSemitone) {
		float minPitch = Mathf.Pow(semitoneToPitch, minSemitone);
		float maxPitch = Mathf.Pow(semitoneToPitch, maxSemitone);
		return minPitch + ((maxPitch - minPitch) * Random.value);
	}
}
