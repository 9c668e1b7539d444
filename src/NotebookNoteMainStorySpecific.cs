/*
 * Unlocks one chosen notebook picture by number and redraws the pictures; a number outside 1 to 4
 * changes nothing but still redraws.
 */
using System;
using UnityEngine;

public class NotebookNoteMainStorySpecific : GameEvent
{
    [SerializeField]
    private int pictureNumber;

    public override void Execute(Action.ActionData data)
    {
        Notebook notebook = GUIManager.Instance.Notebook;

        // Unlike the ordered version, any picture can be set regardless of the others.
        switch (pictureNumber)
        {
            case 1:
                notebook.picture1 = true;
                break;
            case 2:
                notebook.picture2 = true;
                break;
            case 3:
                notebook.picture3 = true;
                break;
            case 4:
                notebook.picture4 = true;
                break;
        }

        notebook.showPictures();
    }
}
