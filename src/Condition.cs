/*
 * Base condition that is always satisfied; subclasses override IsSatisfied to test the ActionData
 * or game state.
 */
using System;
using UnityEngine;





public class Condition : MonoBehaviour
{
    public virtual bool IsSatisfied(Action.ActionData data)
    {
        return true;
    }
}
