/*
 * Moves a target transform to a fixed world position and rotation when executed, and skips the
 * move if no transform is assigned.
 */
using System;
using UnityEngine;

public class ChangeObjectPlacement : GameEvent
{
    [SerializeField]
    private Transform gameObjectTransform;

    [SerializeField]
    private Vector3 toPosition;

    [SerializeField]
    private Vector3 toRotation;

    public override void Execute(Action.ActionData data)
    {
        if (gameObjectTransform != null)
        {
            gameObjectTransform.position = toPosition;
            // toRotation holds Euler angles in degrees; for example, (0, 90, 0) turns the object
            // to face along world +X.
            gameObjectTransform.rotation = Quaternion.Euler(toRotation.x, toRotation.y, toRotation.z);
        }
    }
}
