/*
 * Scrolls the credits upward at creditRollSpeed units per second after a half-second pause. Once
 * totalSecondsOfOutro seconds have passed, it returns to the main menu, however far the roll has
 * got.
 */
using UnityEngine;
using System.Collections;

public class CreditsRoll : MonoBehaviour {
	[SerializeField]
	private Sprite outro;
	public float creditRollSpeed = 10f;
	public float totalSecondsOfOutro = 40f;
	
	private SpriteRenderer spriteRenderer;
	
	void Start () {
		StartCoroutine(endcredits());
	}
	
	IEnumerator endcredits() {
		yield return new WaitForSeconds(totalSecondsOfOutro);
		Application.LoadLevel(Scenes.MAIN_MENU);
	}
	
	private float time;
	void Update () {
		time += Time.deltaTime;
		if (time > 0.5f) {
			transform.position += new Vector3(0, creditRollSpeed*Time.deltaTime, 0);
		}
	}
}
