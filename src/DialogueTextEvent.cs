using UnityEngine;

/// <summary>
/// Holds no behaviour; both callbacks are empty.
/// </summary>
public class DialogueTextEvent : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		        
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
