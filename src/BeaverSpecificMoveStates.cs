/*
 * Starts a beaver's walk along the path in currBeaverPath through MoveYoAssScript. When the move
 * script reports the end in movementEnded, it fires the Action for CounterToClock or
 * ClockToCounter. For the CounterToClock path the sphere collider is shifted and halved during the
 * walk, then restored. Start must run first, because it caches the collider, its original shape
 * and the move script.
 */
using UnityEngine;

public class BeaverSpecificMoveStates : MonoBehaviour {


	public BeaverPaths currBeaverPath;

	[SerializeField]
	private Action counterToClockAction;
	[SerializeField]
	private Action clockToCounterAction;

	[SerializeField]
	private DialogueAnimator dialogueAnimator;

	MoveYoAssScript beaverMoveScript;
	
	SphereCollider col;
	Vector3 colOrig_Centre;
	float colOrig_Rad;
	
	// Use this for initialization
	void Start () {
		col = gameObject.GetComponent<SphereCollider>();
		colOrig_Centre = col.center;
		colOrig_Rad = col.radius;
		
		
		beaverMoveScript = transform.GetComponent<MoveYoAssScript>();
	}
	
	// Update is called once per frame
	void Update () {

	}
	


	//----main function
	public void startCurrentPath()
	{
		if(currBeaverPath == BeaverPaths.CounterToClock)
		{
			col.center = new Vector3(0,1.5f,0.5f);
			// For example, a radius of 1 becomes 0.5; movementEnded puts back the value cached in
			// Start.
			col.radius/=2;
		}



		if(dialogueAnimator != null)
		{
			dialogueAnimator.StartWalking();
		}

		// The enum's numeric value is handed to the move script as the path index.
		beaverMoveScript.startMovement((int)currBeaverPath);
	}
	
	
	
	public void switchToNextPath()
	{
		currBeaverPath++;
	}
	
	
	public void switchToSpecificPath(BeaverPaths which)
	{
		currBeaverPath = which;
	}
	//----
	
	
	//called back from the movescript
	public void movementEnded()
	{
		if(dialogueAnimator != null)
		{
			dialogueAnimator.EndWalking();
		}

		if(currBeaverPath == BeaverPaths.CounterToClock)
		{
			col.center = colOrig_Centre;
			col.radius = colOrig_Rad;
			counterToClockAction.Triggered(null);
		}
		else if(currBeaverPath == BeaverPaths.ClockToCounter)
		{
			clockToCounterAction.Triggered(null);
		}
	}
}
