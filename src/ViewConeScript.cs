/*
 * Forwards trigger enter and exit on this collider to the HeadLookAt component on parent.
 */
using UnityEngine;

public class ViewConeScript : MonoBehaviour
{
	public GameObject parent;

	private HeadLookAt parentScript;

	void Start()
	{
		parentScript = parent.GetComponent<HeadLookAt>();
	}

	void Update()
	{
	}

	void FixedUpdate()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		parentScript.OnChildTriggerEnter(other);
	}

	void OnTriggerExit(Collider other)
	{
		parentScript.OnChildTriggerExit(other);
	}
}
