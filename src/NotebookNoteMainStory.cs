/*
 * Unlocks the next of four notebook pictures in order and then redraws them; once all four are
 * set, a call only redraws.
 */
using System;
using UnityEngine;

public class NotebookNoteMainStory : GameEvent
{
    public override void Execute(Action.ActionData data)
    {
        Notebook notebook = GUIManager.Instance.Notebook;

        // Each branch sets the first flag that is still false; for example, with pictures 1 and 2
        // set, picture 3 is set next.
        if (!notebook.picture1)
        {
            notebook.picture1 = true;
        }
        else if (!notebook.picture2 && notebook.picture1)
        {
            notebook.picture2 = true;
        }
        else if (!notebook.picture3 && notebook.picture2 && notebook.picture1)
        {
            notebook.picture3 = true;
        }
        else if (!notebook.picture4 && notebook.picture3 && notebook.picture2 && notebook.picture1)
        {
            notebook.picture4 = true;
        }
        
        notebook.showPictures();

    }
}
