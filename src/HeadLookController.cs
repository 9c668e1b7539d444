using UnityEngine;

/// <summary>
/// One bendable chain of transforms from firstTransform to lastTransform. Its internal fields are
/// not serialized by Unity, so they start from these defaults each run.
/// </summary>
[System.Serializable]
public class BendingSegment
{
	public Transform firstTransform = null;
	public Transform lastTransform = null;

	public float bendingMultiplier = 0.6f;
	public float maxAngleDifference = 30.0f;
	public float maxBendingAngle = 80.0f;
	public float responsiveness = 5.0f;
	public float thresholdAngleDifference = 0.0f;

	// internal data
	internal float angleH = 0.0f;
	internal float angleV = 0.0f;
	internal Vector3 dirUp = Vector3.zero;
	internal Vector3 referenceLookDir = Vector3.zero;
	internal Vector3 referenceUpDir = Vector3.zero;
	internal int chainLength = 0;
	internal Quaternion[] origRotations;

	public BendingSegment()
	{
	}
}

[System.Serializable]
public class NonAffectedJoints
{
	public Transform joint;
	public float effect;

	public NonAffectedJoints()
	{
	}
}

/// <summary>
/// Each LateUpdate, unless stahp, bends every segment's joint chain so its last joint turns toward
/// target, a share of the turn on each joint, within the segment's limits. With overrideAnimation
/// the chains start from their pose at Start instead of the animated one. Non-affected joints
/// keep their rotation from before the bend by their effect (1: fully).
/// </summary>
public class HeadLookController : MonoBehaviour
{
	public Transform rootNode;
	public BendingSegment[] segments;
	public NonAffectedJoints[] nonAffectedJoints;
	public Vector3 target;
	public bool overrideAnimation;
	public bool stahp;

	void Start()
	{
		foreach (BendingSegment s in segments)
		{
			s.chainLength = 1;
			for (Transform t = s.lastTransform; t != s.firstTransform; t = t.parent)
			{
				s.chainLength++;
			}
			s.origRotations = new Quaternion[s.chainLength];
			Transform joint = s.lastTransform;
			for (int i = 0; i < s.chainLength; i++, joint = joint.parent)
			{
				s.origRotations[i] = joint.localRotation;
			}
			// The root's forward as seen from the last joint: where that joint looks.
			s.referenceLookDir = Quaternion.Inverse(s.lastTransform.rotation) * rootNode.forward;
		}
	}

	void LateUpdate()
	{
		if (stahp || rootNode == null)
		{
			return;
		}
		Quaternion[] kept = new Quaternion[nonAffectedJoints.Length];
		for (int i = 0; i < kept.Length; i++)
		{
			kept[i] = nonAffectedJoints[i].joint.rotation;
		}
		Vector3 up = rootNode.rotation * Vector3.up;
		foreach (BendingSegment s in segments)
		{
			if (overrideAnimation)
			{
				Transform joint = s.lastTransform;
				for (int i = 0; i < s.chainLength; i++, joint = joint.parent)
				{
					joint.localRotation = s.origRotations[i];
				}
			}
			float goalH, goalV, headH, headV;
			anglesOf(target - s.lastTransform.position, out goalH, out goalV);
			anglesOf(s.lastTransform.rotation * s.referenceLookDir, out headH, out headV);
			s.angleH = follow(s, s.angleH, goalH);
			s.angleV = follow(s, s.angleV, goalV);
			// Turns the chain from where the last joint looks now to the eased angles.
			bend(s, Quaternion.AngleAxis((s.angleH - headH) / s.chainLength, up));
			Vector3 side = Vector3.Cross(up, s.lastTransform.rotation * s.referenceLookDir).normalized;
			bend(s, Quaternion.AngleAxis((headV - s.angleV) / s.chainLength, side));
		}
		for (int i = 0; i < kept.Length; i++)
		{
			Transform joint = nonAffectedJoints[i].joint;
			joint.rotation = Quaternion.Slerp(joint.rotation, kept[i], nonAffectedJoints[i].effect);
		}
	}

	/// <summary>
	/// Horizontal and vertical angle of a direction in degrees, 0 being the root's forward.
	/// </summary>
	private void anglesOf(Vector3 dir, out float h, out float v)
	{
		Quaternion root = rootNode.rotation;
		float x = Vector3.Dot(dir, root * Vector3.right);
		float z = Vector3.Dot(dir, root * Vector3.forward);
		h = Mathf.Atan2(x, z) * Mathf.Rad2Deg;
		v = Mathf.Atan2(Vector3.Dot(dir, root * Vector3.up), Mathf.Sqrt(x * x + z * z)) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// The chain turns bendingMultiplier of the way but stays within maxAngleDifference of the goal
	/// and maxBendingAngle of straight ahead; it ignores goal changes up to
	/// thresholdAngleDifference, and eases by responsiveness.
	/// </summary>
	private float follow(BendingSegment s, float current, float goal)
	{
		float bent = Mathf.Clamp(goal * s.bendingMultiplier, goal - s.maxAngleDifference, goal + s.maxAngleDifference);
		bent = Mathf.Clamp(bent, -s.maxBendingAngle, s.maxBendingAngle);
		bent -= Mathf.Clamp(bent - current, -s.thresholdAngleDifference, s.thresholdAngleDifference);
		return Mathf.Lerp(current, bent, Time.deltaTime * s.responsiveness);
	}

	private static void bend(BendingSegment s, Quaternion step)
	{
		Transform joint = s.lastTransform;
		for (int i = 0; i < s.chainLength; i++, joint = joint.parent)
		{
			joint.rotation = step * joint.rotation;
		}
	}
}
