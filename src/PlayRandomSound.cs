/*
 * Variant of the dialogue sound event that plays one clip, picked at random from a list, in a
 * chosen sound group without delay or text box.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayRandomSound : PlayDialogueSound
{
    [SerializeField]
    protected List<string> clipNames;
    [SerializeField]
    protected SoundGroup.GROUP soundGroup;

    private void OnEnable()
    {
        triggered = false;
    }

    public override void Execute(Action.ActionData data)
    {
        if (!triggered)
        {
            triggered = true;
            // Range with int arguments excludes its maximum, so the index runs from 0 to Count-1.
            SoundManager.Instance.PlayClip(clipNames[UnityEngine.Random.Range(0,clipNames.Count)], soundGroup, new BasicSound.OnDoneDelegate(OnSoundDone));
        }
    }

}
