/*
 * Adds a clue note to the notebook once. The text ID is resolved to localized text, the node
 * container is tagged with that ID and added to the notebook, and the clue is recorded in the
 * inventory of the object tagged Player.
 */
using System;
using UnityEngine;

public class NotebookNote : PickUp
{
    [SerializeField]
    private string textID;

    private bool onceOnly = false;

    [SerializeField]
    private GameObject nodeContainer;

    public override void Execute(Action.ActionData data)
    {
        Notebook notebook = GUIManager.Instance.Notebook;

        if (!onceOnly)
        {
            string text = TextManager.Instance.GetText(textID);

            if (nodeContainer != null)
            {
                nodeContainer.GetComponent<NodeContainer>().SetTextId(textID);
                notebook.Add(nodeContainer, text, textID);
                GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().PlayerInventory.AddClue(textID);
            }
            
            onceOnly = true;
        }
    }
}
