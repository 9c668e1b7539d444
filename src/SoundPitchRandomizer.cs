using UnityEngine;

public class SoundPitchRandomizer : MonoBehaviour {
	
	private const float semitoneToPitch = 1.05946f;
	
	//Returns a random semitone.
	public static float Get (float minPitch, float maxPitch) {
		// Arguments are semitones. For example, Get(-2, 2) gives a pitch between about 0.89 and
		// 1.12.
		float minSemitone = Mathf.Pow(semitoneToPitch, minPitch);
		float maxSemitone = Mathf.Pow(semitoneToPitch, maxPitch);
		return minSemitone + ((maxSemitone - minSemitone) * Random.value);
	}
}
