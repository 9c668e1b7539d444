using UnityEngine;
using System.Collections;

/// <summary>
/// One intro frame: Play fades its renderer in, shows it for showTime, then starts the fade out,
/// which runs on its own. OnDone comes when the fade out ends, so after Play's routine has ended.
/// </summary>
public class FadeablePicture : MonoBehaviour
{
	// Seconds each fade takes.
	public float fadeSpeed = 1f;
	public float showTime = 2f;

	public System.Action OnDone;

	private bool interrupted;

	void Awake()
	{
		setAlpha(0f);
	}

	public IEnumerator Play()
	{
		interrupted = false;
		for (float t = 0f; !interrupted && t < fadeSpeed; t += Time.deltaTime)
		{
			setAlpha(t / fadeSpeed);
			yield return null;
		}
		if (!interrupted)
		{
			setAlpha(1f);
		}
		for (float t = 0f; !interrupted && t < showTime; t += Time.deltaTime)
		{
			yield return null;
		}
		StartCoroutine(fadeOut());
	}

	/// <summary>
	/// Cuts the fade in or the showing short; the fade out still runs and OnDone still comes.
	/// </summary>
	public void Interrupt()
	{
		interrupted = true;
	}

	private IEnumerator fadeOut()
	{
		float alpha = renderer.material.color.a;
		while (alpha > 0f)
		{
			yield return null;
			alpha -= Time.deltaTime / fadeSpeed;
			setAlpha(alpha);
		}
		if (OnDone != null)
		{
			OnDone();
		}
	}

	private void setAlpha(float alpha)
	{
		Color c = renderer.material.color;
		c.a = Mathf.Clamp01(alpha);
		renderer.material.color = c;
	}
}
