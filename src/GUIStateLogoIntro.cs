/*
 * Plays a list of fading pictures one after another, then fades out a background picture and
 * deactivates itself. pictureLoop waits on each frame's Play coroutine and installs
 * CurrentPictureDone as that frame's callback. A tap sets interrupted, which stops the loop and
 * ends the current frame early. Both the normal end and an interruption lead to FadeOutBackground,
 * then Exit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIStateLogoIntro : MonoBehaviour {
    [SerializeField]
    private List<FadeablePicture> frames;
    [SerializeField]
    private Renderer backgroundPicture;
    private int current = 0;
    private bool interrupted = false;

    // Use this for initialization
    public void Start() {
        // The intro plays only when Start runs within the first 4 s of game time; otherwise the
        // object hides at once.
        if(Time.time < 4.0f) {
            Enter();
        } else {
            gameObject.SetActive(false);
        }
    }

    public void Enter() {
        Debug.Log("Entering");
        gameObject.SetActive(true);
        StartCoroutine(pictureLoop());
    }

    IEnumerator pictureLoop() {
        current = 0;
        while(current < frames.Count) {
            if(interrupted) {
                break;
            }
			frames [current].OnDone = CurrentPictureDone;
            yield return StartCoroutine(frames[current].Play());
            current++;
        }
    }

    public void OnButtonTapped() {
        // After the last frame has played the intro is already ending: nothing to interrupt.
        if(current >= frames.Count) {
            return;
        }
        interrupted = true;
        frames[current].Interrupt();
    }

	void CurrentPictureDone() {
		if(current >= frames.Count) {
			StartCoroutine(WaitForFadeOut());
			StartCoroutine(FadeOutBackground(frames[current-1].fadeSpeed*0.5f));
		} else if(interrupted) {
			StartCoroutine(FadeOutBackground(frames[current].fadeSpeed*0.5f));
			StartCoroutine(WaitForFadeOut());
		}
	}

    /// <summary>
    /// Fades alpha linearly from 1 to 0 over t seconds; t = 2 gives alpha 0.5 after 1 s. A call
    /// made while alpha is below 1 returns without fading or exiting, so only the first fade that
    /// starts runs.
    /// </summary>
    IEnumerator FadeOutBackground(float t) {
        if(backgroundPicture.material.GetColor("_Color").a != 1.0f) {
            yield break;
        }

        float currentT = t;
        while(currentT > 0.0f) {
            currentT -= Time.deltaTime;
            backgroundPicture.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, currentT/t));
            yield return new WaitForEndOfFrame();
        }

        Exit();
    }

    IEnumerator WaitForFadeOut() {
        // Past the end (also when the last frame was interrupted) the last frame sets the wait.
        if(current >= frames.Count) {
            yield return new WaitForSeconds(frames[current-1].fadeSpeed*0.5f);
        } else {
            yield return new WaitForSeconds(frames[current].fadeSpeed*0.5f);
        }
        yield return FadeOutBackground(3.0f);
    }

    public void Exit() {
        gameObject.SetActive(false);
    }
}
