/*
 * Game event that plays a named dialogue clip through the SoundManager after a set delay and can
 * show the clip's text in the playing-state GUI. The triggered flag allows one playback at a time.
 * OnSoundDone, which the sound calls when it ends, clears the flag, hides the text and may destroy
 * the object or only this script.
 */
using UnityEngine;
using System.Collections;

public class PlayDialogueSound : GameEvent
{
    [SerializeField]
    protected string clipName;
    [SerializeField]
    private bool showTextInGUI;
    [SerializeField]
    private float timeBeforePlaying;
    [SerializeField]
    private bool important;
    [SerializeField]
    protected bool deleteGameobjectAfterDone;
    [SerializeField]
    protected bool deleteThisScriptAfterDone;
    protected bool triggered;

    private void OnEnable()
    {
        triggered = false;
    }

    public override void Execute(Action.ActionData data)
    {
        StartCoroutine(soundStart());
    }

    private IEnumerator soundStart()
    {
        yield return new WaitForSeconds(timeBeforePlaying);

        // The flag is checked after the delay, so several Execute calls within the delay still
        // play the clip once.
        if (!triggered)
        {
            Debug.Log("Executing sound event " + clipName);
            triggered = true;
            BasicSound s = SoundManager.Instance.PlayDialogueClip(clipName, new BasicSound.OnDoneDelegate(OnSoundDone),important);
            if (showTextInGUI)
            {
                GUIManager.Instance.StateGUIPlaying.ShowTextBox(TextManager.Instance.GetText(clipName),Color.white,s);
            }
        }
    }

    protected void OnSoundDone(BasicSound sound)
    {
        triggered = false;
        if(showTextInGUI)
        {
            GUIManager.Instance.StateGUIPlaying.HideTextBox();
        }
        Debug.Log(clipName + " done.");
        // Unity's overloaded comparison makes this false once the component has been destroyed.
        if (deleteGameobjectAfterDone && this != null)
        {
            Destroy(this.gameObject);
        }
        else if (deleteThisScriptAfterDone && this != null)
        {
            Destroy(this);
        }
    }
}
