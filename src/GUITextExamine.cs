/*
 * Shows a spoken examine line. After the base class logs the text, it plays a dialogue clip named
 * by clipName, or by the text ID when clipName is empty. It shows the localized text in a white
 * box tied to that sound, and an optional external trigger fires when the clip finishes.
 */
using System;
using UnityEngine;

public class GUITextExamine : ConsoleLog
{
    [SerializeField]
    protected string clipName;

    [SerializeField]
    private TriggeredExternally triggeredWhenDone;

    public override void Execute(Action.ActionData data)
    {
        base.Execute(data);

        BasicSound playerSound;
        if (clipName != string.Empty)
        {
            playerSound = SoundManager.Instance.PlayDialogueClip(clipName, OnDoneHandler, false, true, 0.2f, -1);

        }
        else
        {
            playerSound = SoundManager.Instance.PlayDialogueClip(text, OnDoneHandler, false, true,0.2f, -1);
        }
        Debug.Log("examine " + text);
        GUIManager.Instance.StateGUIPlaying.ShowTextBox(TextManager.Instance.GetText(text), Color.white, playerSound);
    }

    private void OnDoneHandler(BasicSound sound)
    {
        if(triggeredWhenDone != null)
        {
        triggeredWhenDone.Trigger();
        }
    }
}
