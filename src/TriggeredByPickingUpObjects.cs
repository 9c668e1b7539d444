/*
 * Runs its actions each time the player's inventory reports something added. The object tagged
 * Player, found at Start, is both the source of that report and the agent passed to the actions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TriggeredByPickingUpObjects : Trigger {

    [SerializeField]
    protected List<Action> triggeredActions;

    private Player player;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        player.PlayerInventory.OnAddSomething += PlayerInventory_OnAdd;
    }

    private void PlayerInventory_OnAdd()
    {
        triggerActions(triggeredActions,player);
    }
}
