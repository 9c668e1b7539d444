using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Shows the frames in order over the background while the dialogue clip plays, with all input
/// blocked and the level inactive, then hands over to the playing state.
/// </summary>
public class GUIStateIntro : GUIState
{
	[SerializeField]
	private List<FadeablePicture> frames;
	
	[SerializeField]
	private Renderer backgroundPicture;

	[SerializeField]
	private string audioClipName;
	
	private Level level;
	private int current;
	private bool interrupted;
	
	// for cutscene camera size funness
	private Camera camera;
	
	// Use this for initialization
	private void Awake()
	{
		level = FindObjectOfType(typeof(Level)) as Level;
		camera = transform.parent.GetComponent<Camera>();
	}
	
	private void Start()
	{
	}
	
	// when the state is entered
	public override void Enter(GUIManager owner)
	{
		base.Enter(owner);
		gameObject.SetActive(true);
		
		SoundManager.Instance.PlayClip(audioClipName, SoundGroup.GROUP.Dialogue);
		
		level.SetInactive();
		
		Singleton<InputManager>.Instance.onAllInputEnabled = false;
		
		// Exit puts the camera size back to 100.
		camera.orthographicSize = 94;
		
		StartCoroutine(pictureLoop(owner));
	}
	
	// Loop through pictures
	private IEnumerator pictureLoop(GUIManager owner)
	{
		current = 0;
		while (current < frames.Count)
		{
			// press button to skip
			if (interrupted)
			{
				break;
			}
			// The callback is set right before each play, so only the frame now playing reports
			// back.
			frames[current].OnDone = CurrentPictureDone;
			yield return StartCoroutine(frames[current].Play());
			current++;
		}
	}
	
	public void OnButtonTapped()
	{
		// After the last frame has played the intro is already ending: nothing to interrupt.
		if (current >= frames.Count)
		{
			return;
		}
		interrupted = true;
		// Stops the frame now playing; the loop then breaks before starting the next one.
		frames[current].Interrupt();
	}
	
	private void CurrentPictureDone()
	{
		// Once current has run past the end, the last frame's fadeSpeed sets the timing; if the
		// sequence was interrupted earlier, frames[current] sets it, which by now is the frame
		// after the interrupted one.
		if (current >= frames.Count)
		{
			StartCoroutine(WaitForFadeOut());
			StartCoroutine(FadeOutBackground(frames[current-1].fadeSpeed*0.5f));
			SoundManager.Instance.FadeClip(audioClipName, frames[current-1].fadeSpeed, 0);
		}
		else if (interrupted)
		{
			StartCoroutine(FadeOutBackground(frames[current].fadeSpeed*0.5f));
			StartCoroutine(WaitForFadeOut());
			SoundManager.Instance.FadeClip(audioClipName, frames[current].fadeSpeed, 0);
		}
	}
	
	private IEnumerator FadeOutBackground(float t)
	{
		// Fades only from full opacity, so later calls after the fade has started return at once.
		if (backgroundPicture.material.GetColor("_Color").a != 1)
		{
			yield break;
		}
		
		float currentT = t;
		while(currentT > 0)
		{
			currentT -= Time.deltaTime;
			// Alpha falls in a straight line, e.g. t = 0.5 gives 0.5 after 0.25 s.
			backgroundPicture.material.SetColor("_Color", new Color(1, 1, 1, currentT/t));
			yield return new WaitForEndOfFrame();
		}
	}
	
	private IEnumerator WaitForFadeOut()
	{
		// Past the end (also when the last frame was interrupted) the last frame sets the wait.
		if (current >= frames.Count)
		{
			yield return new WaitForSeconds(frames[current-1].fadeSpeed*0.5f);
		}
		else
		{
			yield return new WaitForSeconds(frames[current].fadeSpeed*0.5f);
		}
		Singleton<GUIManager>.Instance.FSM.ChangeState(owner.StateGUIPlaying);
	}
	
	// when a GUI Button is tapped
	public override void OnButtonTapped (GUIButton button)
	{
		
	}
	
	// when the state is exited
	public override void Exit (GUIManager owner)
	{
		Singleton<InputManager>.Instance.onAllInputEnabled = true;
		SoundManager.Instance.StopClips(SoundGroup.GROUP.Dialogue);
		base.Exit(owner);
		gameObject.SetActive(false);
		camera.orthographicSize = 100;
		
		level.SetActive();
	}
}
