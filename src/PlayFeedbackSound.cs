/*
 * Game event that plays a named clip in the Feedback sound group on each Execute. When the clip
 * ends, the handler may destroy the whole object or, failing that, only this component.
 */
using System;
using UnityEngine;

public class PlayFeedbackSound : GameEvent
{

    [SerializeField]
    protected string clipName;
    [SerializeField]
    protected bool deleteGameobjectAfterDone;
    [SerializeField]
    protected bool deleteThisScriptAfterDone;

    public override void Execute(Action.ActionData data)
    {
        SoundManager.Instance.PlayClip(clipName, SoundGroup.GROUP.Feedback, new BasicSound.OnDoneDelegate(OnDoneHandler));
    }

    void OnDoneHandler(BasicSound sound)
    {
        if (deleteGameobjectAfterDone)
        {
            Destroy(this.gameObject);
        }
        else if (deleteThisScriptAfterDone)
        {
            Destroy(this);
        }
    }
}
