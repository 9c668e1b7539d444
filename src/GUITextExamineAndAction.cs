/*
 * Shows an examine line with a follow-up. It can lock input, logs the text, plays the clip named
 * by clipName or else by the text ID, and shows the localized text. When the clip ends, the
 * optional trigger fires, input is restored if it was locked, and the linked action runs with the
 * serialized player and this object.
 */
using System;
using UnityEngine;

public class GUITextExamineAndAction : ConsoleLog
{
    [SerializeField]
    private bool disableInteraction;

    [SerializeField]
    private Action action;

    [SerializeField]
    private Player player;

    [SerializeField]
    protected string clipName;

    [SerializeField]
    private TriggeredExternally triggeredWhenDone;

    public override void Execute(Action.ActionData data)
    {
        if (disableInteraction)
        {
            InputManager.Instance.onAllInputEnabled = false;
        }
        base.Execute(data);

        BasicSound playerSound = null;
        if (clipName != string.Empty)
        {
            playerSound = SoundManager.Instance.PlayDialogueClip(clipName, OnDoneHandler, false, true, 0.2f, -1);
        }
        else
        {
            playerSound = SoundManager.Instance.PlayDialogueClip(text, OnDoneHandler, false, true, 0.2f, -1);
        }
        GUIManager.Instance.StateGUIPlaying.ShowTextBox(TextManager.Instance.GetText(text), Color.white, playerSound);
    }

    /// <summary>
    /// Runs as the clip's done callback, so the action waits until the line has finished playing.
    /// </summary>
    private void OnDoneHandler(BasicSound sound)
    {
        if (triggeredWhenDone != null)
        {
            triggeredWhenDone.Trigger();
        }

        if (disableInteraction)
        {
            InputManager.Instance.onAllInputEnabled = true;
        }

        Action.ActionData d = new Action.ActionData();
        d.Add("player", player);
        d.Add("gameobject", this.gameObject);
        action.Triggered(d);
    }
}
