/*
 * Throws the object along path 0 of its MoveYoAssScript. enable() waits moveAtStartDelay, then
 * starts a cubic-in tween with path facing turned off and tumbles the object in Update. 0.2 s
 * after the tween's duration, tumbling stops and the bottle is destroyed; the whole object follows
 * 2.5 s later. Any trigger contact shows windowParticles and schedules their removal after 5 s.
 */
using UnityEngine;
using System.Collections;

public class MolotovSpecificMoveScript : MonoBehaviour
{
	public GameObject bottle;
	public GameObject windowParticles;

	public float moveAtStartDelay = 0.1f;
	[HideInInspector]
	public float tweenDuration = 3.7f;

	private MoveYoAssScript moveYo;
	private float rotationAngle = 0;
	private bool canRotate = false;

	void Start()
	{
		moveYo = transform.GetComponent<MoveYoAssScript>();
	}

	public void enable()
	{
		if (!moveYo)
		{
			moveYo = transform.GetComponent<MoveYoAssScript>();
		}

		StartCoroutine(delayMove(moveAtStartDelay));
	}

	void Update()
	{
		if (canRotate)
		{
			// rotationAngle grows 0.08 per second and is applied every frame, so after 10 s each
			// frame adds 0.8 degrees per axis, plus a random 1 to 49 degrees per second.
			rotationAngle += 0.08f * Time.deltaTime;
			if (rotationAngle > 360)
			{
				rotationAngle = 0;
			}

			transform.Rotate(new Vector3(rotationAngle + Random.Range(1, 50) * Time.deltaTime, rotationAngle + Random.Range(1, 50) * Time.deltaTime, rotationAngle + Random.Range(1, 50) * Time.deltaTime));
		}
	}

	IEnumerator delayMove(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		moveYo.shouldRotate = false;
		moveYo.tweenDuration = tweenDuration;
		moveYo.easeType = GoEaseType.CubicIn;
		moveYo.startMovement(0);
		canRotate = true;
		StartCoroutine(delayStop(tweenDuration + 0.2f));
	}

	IEnumerator delayStop(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		canRotate = false;
		Destroy(bottle);
		StartCoroutine(delayKill(2.5f));
	}

	IEnumerator delayKill(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Destroy(gameObject);
	}

	void OnTriggerEnter(Collider col)
	{
		windowParticles.SetActive(true);
		windowParticles.GetComponent<DelayKillSelf>().KillYourself(5f);
	}
}
