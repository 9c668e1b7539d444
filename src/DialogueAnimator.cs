/*
 * Drives an Animator's bool parameters, which are named after the Mood values, to show a dialogue
 * speaker's mood, talking and walking states. Talk switches the mood and restarts the talk flag.
 * Stop clears that flag only for the clip last passed to Talk. EndDialogue returns the speaker to
 * Idle.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class DialogueAnimator : MonoBehaviour {

	private Animator animator;
    private Mood currentMood;
    private string currentClip;

    [Flags]
	public enum Mood {
        None = 0,
        Idle = 1,
		Mood1 = 2,
		Mood2 = 3,
		Mood3 = 4,
		Mood4 = 5,
		Mood5 = 6,
		Talk = 7,
		Walking = 8,
	}

	private void Start() {
		animator = GetComponent<Animator>();
        currentMood = Mood.Mood1;
	}

	public void Talk(Mood newMood, string clipName) {
        animator.SetBool(Mood.Idle.ToString(), false);
        animator.SetBool(currentMood.ToString(), false);
        animator.SetBool(newMood.ToString(), true);
        currentMood = newMood;
        currentClip = clipName;
        // Dropping Talk and raising it again 0.2 s later gives the animator a change to react to,
        // even when Talk was already true.
        StartCoroutine(SwitchTalk());
	}

    private IEnumerator SwitchTalk()
    {
        animator.SetBool(Mood.Talk.ToString(), false);
        yield return new WaitForSeconds(0.2f);
        animator.SetBool(Mood.Talk.ToString(), true);
    }

    public void Stop(BasicSound sound)
    {
        // A sound finishing for any other clip leaves the talk animation running.
        if(sound.ClipName == currentClip)
        {
            animator.SetBool(Mood.Talk.ToString(), false);
        }
    }

	public void EndDialogue() {
		animator.SetBool(currentMood.ToString(), false);
        animator.SetBool(Mood.Idle.ToString(), true);
		animator.SetBool(Mood.Talk.ToString(), false);
        currentMood = Mood.Idle;
	}

	public void StartWalking() {
		animator.SetBool(Mood.Walking.ToString(), true);
	}
	
	public void EndWalking() {
		animator.SetBool(Mood.Walking.ToString(), false);
	}

}
