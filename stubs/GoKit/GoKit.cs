// Stand-in for the GoKit tween library: the part the game uses, tweens advanced by the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoEaseType { Linear, SineInOut, CubicIn }

public static class Go
{
	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();
	static bool subscribed;

	public static GoTween to(Transform target, float duration, GoTweenConfig config)
	{
		if (!subscribed)
		{
			EngineHost.AfterUpdate += update;
			subscribed = true;
		}
		GoTween tween = new GoTween(target, duration, config);
		tweens.Add(tween);
		return tween;
	}

	internal static void remove(AbstractGoTween tween)
	{
		tweens.Remove(tween);
	}

	static void update()
	{
		foreach (AbstractGoTween tween in tweens.ToArray())
			tween.update(Time.deltaTime);
	}
}

public abstract class AbstractGoTween
{
	public float totalDuration { get; protected set; }
	public float totalElapsedTime { get; private set; }
	public GoEaseType easeType = GoEaseType.Linear;
	// false keeps the finished tween with Go until destroy().
	public bool autoRemoveOnComplete = true;
	Action<AbstractGoTween> onComplete;
	bool complete;

	public void setOnCompleteHandler(Action<AbstractGoTween> handler)
	{
		onComplete = handler;
	}

	// Removes the tween; the completion handler is not called.
	public void destroy()
	{
		Go.remove(this);
	}

	// Sets the target at eased time t (1 = exactly the end); false when the target is gone.
	protected abstract bool apply(float t);

	internal void update(float deltaTime)
	{
		if (complete)
			return;
		totalElapsedTime = Math.Min(totalElapsedTime + deltaTime, totalDuration);
		bool done = totalElapsedTime >= totalDuration;
		if (!apply(done ? 1f : ease(totalElapsedTime / totalDuration)))
		{
			destroy();
			return;
		}
		if (!done)
			return;
		complete = true;
		if (autoRemoveOnComplete)
			destroy();
		if (onComplete != null)
			onComplete(this);
	}

	float ease(float t)
	{
		switch (easeType)
		{
			case GoEaseType.SineInOut: return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
			case GoEaseType.CubicIn: return t * t * t;
			default: return t;
		}
	}
}

public class GoTween : AbstractGoTween
{
	readonly Transform target;
	readonly List<Action<float>> setters = new List<Action<float>>();

	internal GoTween(Transform target, float duration, GoTweenConfig config)
	{
		this.target = target;
		totalDuration = duration;
		foreach (Func<Transform, Action<float>> property in config.properties)
			setters.Add(property(target));
	}

	protected override bool apply(float t)
	{
		// Unity's null: a destroyed transform drops the tween.
		if (target == null)
			return false;
		foreach (Action<float> set in setters)
			set(t);
		return true;
	}
}

public class GoTweenConfig
{
	// Each property takes the target's start value and returns the setter for eased time t.
	internal readonly List<Func<Transform, Action<float>>> properties = new List<Func<Transform, Action<float>>>();

	public GoTweenConfig position(Vector3 end)
	{
		properties.Add(target => {
			Vector3 start = target.position;
			return t => target.position = t >= 1f ? end : start + (end - start) * t;
		});
		return this;
	}

	public GoTweenConfig positionPath(GoSpline path, bool isRelative)
	{
		properties.Add(target => {
			Vector3 offset = isRelative ? target.position : Vector3.zero;
			return t => target.position = offset + path.getPointOnPath(t);
		});
		return this;
	}

	internal GoTweenConfig scale(Vector3 end)
	{
		properties.Add(target => {
			Vector3 start = target.localScale;
			return t => target.localScale = t >= 1f ? end : start + (end - start) * t;
		});
		return this;
	}
}

// A Catmull-Rom curve through the nodes, timed by the straight distances between them.
public class GoSpline
{
	readonly List<Vector3> nodes;
	readonly float[] lengths;

	public GoSpline(List<Vector3> nodes)
	{
		this.nodes = new List<Vector3>(nodes);
		lengths = new float[nodes.Count];
		for (int i = 1; i < nodes.Count; i++)
			lengths[i] = lengths[i - 1] + Vector3.Distance(nodes[i - 1], nodes[i]);
	}

	public Vector3 getPointOnPath(float t)
	{
		int last = nodes.Count - 1;
		if (t >= 1f || lengths[last] == 0f)
			return nodes[t >= 1f ? last : 0];
		float d = t * lengths[last];
		int i = 0;
		while (i < last - 1 && lengths[i + 1] <= d)
			i++;
		float u = (d - lengths[i]) / (lengths[i + 1] - lengths[i]);
		Vector3 p0 = nodes[Math.Max(i - 1, 0)], p1 = nodes[i], p2 = nodes[i + 1], p3 = nodes[Math.Min(i + 2, last)];
		return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
	}

	// Editor drawing: nothing to draw here.
	public void drawGizmos(float resolution)
	{
	}
}

public static class GoTransformExtensions
{
	public static GoTween positionTo(this Transform self, float duration, Vector3 endValue)
	{
		return Go.to(self, duration, new GoTweenConfig().position(endValue));
	}

	public static GoTween scaleTo(this Transform self, float duration, float endValue)
	{
		return Go.to(self, duration, new GoTweenConfig().scale(new Vector3(endValue, endValue, endValue)));
	}
}
