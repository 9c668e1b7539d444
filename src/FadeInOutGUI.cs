using UnityEngine;

/// <summary>
/// Full-screen fade: a renderer covering the GUI camera's view. FadeIn moves its alpha toward 1 in
/// the given colour, FadeOut back toward 0, both at the speed (alpha per second) of the last
/// FadeIn; either can reverse the other at any time.
/// </summary>
public class FadeInOutGUI : MonoBehaviour
{
	private Color color = Color.black;
	private float alpha;
	private float targetAlpha;
	private float speed = 1f;

	void Start()
	{
		show();
	}

	public void FadeIn(Color fadeColor, float fadeSpeed)
	{
		color = fadeColor;
		speed = fadeSpeed;
		targetAlpha = 1f;
	}

	public void FadeOut()
	{
		targetAlpha = 0f;
	}

	void Update()
	{
		alpha = Mathf.MoveTowards(alpha, targetAlpha, speed * Time.deltaTime);
		show();
	}

	private void show()
	{
		color.a = alpha;
		renderer.material.color = color;
		// Hidden while clear, so it covers nothing.
		renderer.enabled = alpha > 0f;
	}
}
