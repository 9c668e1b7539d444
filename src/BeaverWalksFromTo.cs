/*
 * Sends the assigned beaver along a chosen path by writing the path into the beaver's move-state
 * component and telling it to start.
 */
using System;
using UnityEngine;

public class BeaverWalksFromTo : GameEvent
{
    #region Fields
    
    public GameObject beaver;
    
    public BeaverPaths selectYourPath;
    
    BeaverSpecificMoveStates beaverMoveStates;
    
    #endregion Fields
    
    #region Methods
    
    //GameEvents Rare to have to Change the Execute Method
    private void Start()
    {
        beaverMoveStates = beaver.GetComponent<BeaverSpecificMoveStates>();
    }
    
    public override void Execute(Action.ActionData data)
    {
        // Looked up again here, so the path still starts if Execute runs before Start has cached
        // the component.
        beaverMoveStates = beaver.GetComponent<BeaverSpecificMoveStates>();
        beaverMoveStates.currBeaverPath = selectYourPath;
        beaverMoveStates.startCurrentPath();
    }
    #endregion Methods
}
