/*
 * Swaps one model for another by hiding the default model, showing the new one and moving the new
 * one under the default model's parent.
 */
using UnityEngine;
using System;

public class ChangeModel : GameEvent
{
    [SerializeField]
    private GameObject defaultModel;
    
    [SerializeField]
    private GameObject newModel;
    
    private GameObject particles;
    
    public override void Execute(Action.ActionData data)
    {
        Transform parent = defaultModel.transform.parent;
        
        defaultModel.SetActive(false);
        newModel.SetActive(true);
        
        newModel.transform.parent = parent;
    }
}
