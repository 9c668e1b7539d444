using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class GUIStatePlaying : GUIState {
    [SerializeField]
    private TextMesh textMesh;
    /// <summary>
    /// The level is set up on the first entry only. Later entries, e.g. back from the menu, keep
    /// its state.
    /// </summary>
    private bool firstTime = true;
    private float multipleEndsInterval = 0.5f;
    /// <summary>
    /// Set when a clue arrives while this screen is inactive, so the sound plays on the next Enter
    /// instead of being lost.
    /// </summary>
    private bool playClueOnEnter = false;
    private int semaphore = 0;
	private bool busy = false, noInput = false;
    private float hideTimeout = 0.0f;
    
	void Start () {
        gameObject.SetActive(false);
    }

    public void ReceivedClue() {
        // The sound plays at once only while the screen is visible.
        if(gameObject.activeInHierarchy) {
            SoundManager.Instance.PlayClip("notebook_clue",SoundGroup.GROUP.Feedback, null);
        } else {
            playClueOnEnter = true;
        }
    }

	/// <summary>
	/// overriden code for state entering
	/// </summary>
	/// <param name="owner">The GUI manager</param>
	public override void Enter(GUIManager owner)
	{
		base.Enter(owner);
		// child game object deactivation is needed here (for the notebook)
		// otherwise A NULL REFERENCE EXCEPTION IS THROWN when receiving the first update.
        textMesh.gameObject.SetActive(false);
        if(firstTime) {
            // A Level must exist in the scene when this state is first entered.
            Level l = FindObjectOfType(typeof(Level)) as Level;
            l.Initialize();
            firstTime = false;
        }
        gameObject.SetActive(true);

        if(playClueOnEnter) {
            SoundManager.Instance.PlayClip("notebook_clue",SoundGroup.GROUP.Feedback, null);
            playClueOnEnter = false;
        }
    }

	/// <summary>
	/// overriden code for state exiting
	/// </summary>
	/// <param name="owner">The GUI manager</param>
	public override void Exit(GUIManager owner)
	{
		base.Exit(owner);


        gameObject.SetActive(false);
        // Also clears the semaphore and hides any leftover text.
        Reset();
        
    }
    public void Reset() {
        semaphore = 0;
        textMesh.gameObject.SetActive(false);
    }
	/// <summary>
	/// event for when a button is pressed;
	/// </summary>
	/// <param name="button">The button that has been pressed</param>
	public override void OnButtonTapped(GUIButton button)
	{
		if(button.name == "Menu") {
			owner.FSM.ChangeState (owner.StateGUIIngameMenu);
		} 
	}

	/// <summary>
	/// Keeps the text up for the length of the sound's clip, or 5 seconds when there is no sound or
	/// no clip.
	/// </summary>
	public void ShowTextBox(string text, Color textColor, BasicSound sound = null) {
        
        textMesh.gameObject.SetActive(true);
        textMesh.text = text;
        textMesh.color = textColor;
        
        float length = 5.0f;
        if(sound != null && sound.AudioSource != null && sound.AudioSource.clip != null) {
            length = sound.AudioSource.clip.length;
        }
      
        // Coroutines need an active object. While inactive, the box stays shown until HideTextBox
        // or Reset.
        if(gameObject.activeInHierarchy) {
            StartCoroutine(HideBoxAfter(length));
        }
	}

    IEnumerator HideBoxAfter(float seconds) {
        // The countdown is a field shared by every running HideBoxAfter, so a new call resets the
        // time left for all of them.
        hideTimeout = seconds;
        while(hideTimeout > 0.0f) {
            hideTimeout -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        HideTextBox();
    }

    IEnumerator restoreInput() {
		yield return new WaitForSeconds(multipleEndsInterval);
		noInput = false;
	}

    public void HideTextBox() {
        textMesh.gameObject.SetActive(false);
    }
	
	IEnumerator restoreBusy() {
		yield return new WaitForSeconds(multipleEndsInterval);
		busy = false;
	}
}
