/*
 * Adds a clue note with a picture to the notebook once. The text ID is resolved to localized text
 * and the node container is tagged with the ID and added with the texture. The clue is stored in
 * the inventory of the object tagged Player.
 */
using System;
using UnityEngine;

public class NotebookNotePic : GameEvent
{
    [SerializeField]
    private string textID;

    [SerializeField]
    private Texture2D tex;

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
                notebook.AddWithPicture(nodeContainer, text, tex, textID);
                GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().PlayerInventory.AddClue(textID);
            }

            // Set even without a node container, so later calls never add the note.
            onceOnly = true;
        }
    }
}
