using UnityEngine;

/// <summary>
/// Serializable so these fields can be set in the Inspector on whichever component holds them.
/// </summary>
[System.Serializable]
public class ImportantTargetParts
{
	public GameObject originalForward; // model forward

	public GameObject headForLook; // headpoint looking at actual camera
	public GameObject root;

	public GameObject[] randomPointsAttached;


	public GameObject[] randomPointsWorld;
}
