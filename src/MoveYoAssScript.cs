/*
 * Moves the object along spline paths built from the positions of node objects, using a GoKit
 * tween. Start caches each path's node positions and hides the nodes; after moveAtStartDelay it
 * asks BeaverSpecificMoveStates to start the current path. startMovement(index) tweens along that
 * path, and an index past the last path instead ends the sequence. Both tween completion and that
 * end call movementEnded. While moving, LateUpdate turns the object along its direction of travel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoveYoAssScript : MonoBehaviour
{
	[System.Serializable]
	public class Path
	{
		public string pathName;
		[HideInInspector]
		public List<Vector3> nodesV3;
		public Color pathColor;
		public List<GameObject> nodes;

		public Path()
		{
			pathName = string.Empty;
			pathColor = Color.magenta;
			// Start replaces these two placeholder points with the real node positions.
			nodesV3 = new List<Vector3>() { Vector3.zero, Vector3.zero };
		}
	}

	public List<Path> beaverPaths;

	[HideInInspector]
	public bool shouldRotate = true;
	[HideInInspector]
	public float tweenDuration = 8f;
	[HideInInspector]
	public GoEaseType easeType = GoEaseType.SineInOut;

	public bool enableMoveAtStart = true;
	public float moveAtStartDelay = 0.5f;

	public bool forceStraightLinePath = false;
	public int pathResolution = 50;

	private float speed = 70.0f;
	private GoSpline path;
	private GoTween movTween;
	private Vector3 prevPos;
	private BeaverSpecificMoveStates beaverSpcPaths;
	private bool isMoving = false;
	private bool once = true;
	private Quaternion origRot;
	private Quaternion targetRot;

	void Start()
	{
		beaverSpcPaths = transform.GetComponent<BeaverSpecificMoveStates>();

		for (int i = 0; i < beaverPaths.Count; i++)
		{
			beaverPaths[i].nodesV3 = new List<Vector3>();

			for (int j = 0; j < beaverPaths[i].nodes.Count; j++)
			{
				beaverPaths[i].nodesV3.Add(beaverPaths[i].nodes[j].transform.position);
				// The node objects serve only as markers; their positions are copied first, so
				// hiding them changes nothing.
				beaverPaths[i].nodes[j].SetActive(false);
			}
		}

		path = new GoSpline(beaverPaths[0].nodesV3);

		if (enableMoveAtStart)
		{
			StartCoroutine(delayMove(moveAtStartDelay));
		}
	}

	IEnumerator delayMove(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		beaverSpcPaths.startCurrentPath();
	}

	void LateUpdate()
	{
		// movTween is set whenever isMoving is true, and turning stops in the last 0.5 s of the
		// tween.
		if (isMoving && shouldRotate && movTween.totalDuration - movTween.totalElapsedTime > 0.5f)
		{
			updateRot();
		}
	}

	#region CSTMETHODS

	public void startMovement(int index)
	{
		if (!chooseNodeList(index))
		{
			return;
		}

		isMoving = true;
		prevPos = transform.position;

		movTween = Go.to(transform, tweenDuration, new GoTweenConfig().positionPath(path, false));
		movTween.setOnCompleteHandler(onMovementCompleteHandler);
		movTween.easeType = easeType;
		movTween.autoRemoveOnComplete = false;
	}

	/**
	 * Choose a new path depending on future or completed path index.
	 * */
	private bool chooseNodeList(int index)
	{
		// An index at or past the end means every path is done: the state is set to CounterToClock
		// and movement is reported as ended without starting a tween.
		if (index < beaverPaths.Count)
		{
			path = new GoSpline(beaverPaths[index].nodesV3);
			return true;
		}

		beaverSpcPaths.currBeaverPath = BeaverPaths.CounterToClock;
		beaverSpcPaths.movementEnded();
		return false;
	}

	#endregion CSTMETHODS

	void OnDrawGizmos()
	{
		if (!forceStraightLinePath)
		{
			for (int i = 0; i < beaverPaths.Count; i++)
			{
				if (beaverPaths[i].nodes != null && beaverPaths[i].nodes.Count > 0 && beaverPaths[i].nodes[0] != null)
				{
					beaverPaths[i].nodesV3 = new List<Vector3>();

					for (int j = 0; j < beaverPaths[i].nodes.Count; j++)
					{
						beaverPaths[i].nodesV3.Add(beaverPaths[i].nodes[j].transform.position);
					}

					GoSpline tempPath = new GoSpline(beaverPaths[i].nodesV3);
					Gizmos.color = beaverPaths[i].pathColor;
					tempPath.drawGizmos(pathResolution);
				}
			}
		}
	}

	#region PROPERTIES

	public bool IsMoving
	{
		get
		{
			return isMoving;
		}
	}

	#endregion PROPERTIES

	#region HELPERMETHODS

	private void updateRot()
	{
		origRot = transform.rotation;
		transform.LookAt(prevPos);
		// LookAt faces the previous position; a 180 degree turn about world Y flips the yaw to
		// face the direction of travel.
		transform.rotation = Quaternion.Euler(0f, 180f, 0f) * transform.rotation;
		// During the first 1.6 s of the tween, any turn over 50 degrees in one frame is undone.
		if (movTween.totalElapsedTime <= 1.6f && Quaternion.Angle(origRot, transform.rotation) > 50f)
		{
			transform.rotation = origRot;
		}

		// prevPos moves only when x or y changes at two-decimal precision (1.004 to 1.006 rounds
		// to 1.00 and 1.01), so the look point stays a little behind the object; z is not
		// compared.
		if (Mathf.Round(transform.position.x * 100f) / 100f != Mathf.Round(prevPos.x * 100f) / 100f || Mathf.Round(transform.position.y * 100f) / 100f != Mathf.Round(prevPos.y * 100f) / 100f)
		{
			prevPos = transform.position;
		}
	}

	private void updatePrevPos()
	{
		prevPos = transform.position;
	}

	private void smoothLookAtCst(Vector3 target, float speed)
	{
		Vector3 targetDir = target - transform.position;
		if (targetDir != Vector3.zero)
		{
			Quaternion targetRot = Quaternion.LookRotation(targetDir);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, Time.deltaTime * speed);
		}
	}

	private void onMovementCompleteHandler(AbstractGoTween gt)
	{
		isMoving = false;

		if (beaverSpcPaths)
		{
			beaverSpcPaths.movementEnded();
		}
	}

	#endregion HELPERMETHODS
}
