/*
 * Runs a timed black-screen interlude. Input is switched off, the screen fades to black and a
 * ticking sound plays. Four seconds later the fade lifts, and one second after that the sound
 * stops and its object is destroyed. Input then returns and a linked action fires with this
 * event's player and game object.
 */
using System.Collections;
using UnityEngine;

public class BeaverFadeInFadeOut : GameEvent
{
    #region Fields

    [SerializeField]
    private Action activateDialog;

    [SerializeField]
    private AudioSource tickingSound;

    [SerializeField]
    private Player player;

    #endregion Fields

    //GameEvents Rare to have to Change the Execute Method
    #region Methods

    public override void Execute(Action.ActionData data)
    {
        StartCoroutine(FadeInOut());
    }

    private IEnumerator FadeInOut()
    {
        // Built here from serialized fields, so the data passed on ignores whatever Execute
        // received.
        Action.ActionData data = new Action.ActionData();
        data.Add("player", player);
        data.Add("gameobject", this.gameObject);

        InputManager.Instance.onAllInputEnabled = false;

        GUIManager.Instance.FadeInOutGUI.FadeIn(Color.black, 3);

        tickingSound.Play();

        yield return new WaitForSeconds(4f);

        GUIManager.Instance.FadeInOutGUI.FadeOut();

        yield return new WaitForSeconds(1f);

        tickingSound.Stop();

        Destroy(tickingSound.gameObject);

        InputManager.Instance.onAllInputEnabled = true;

        activateDialog.Triggered(data);
    }

    #endregion Methods
}
