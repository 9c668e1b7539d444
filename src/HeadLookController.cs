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
