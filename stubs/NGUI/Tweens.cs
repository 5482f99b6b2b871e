// Stand-in for NGUI: the tweens and event delegates the game's scripts use. A tween runs on the
// game clock while enabled, after its delay, and calls its onFinished delegates when it ends.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback callback;

	public EventDelegate(Callback callback)
	{
		this.callback = callback;
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	internal static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
			if (d.callback != null) d.callback();
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private Direction direction = Direction.Forward;
	private float factor;
	private bool started;
	private float startTime;

	public void PlayForward()
	{
		direction = Direction.Forward;
		enabled = true;
	}

	public void PlayReverse()
	{
		direction = Direction.Reverse;
		enabled = true;
	}

	/// <summary>Goes back to the start of the current direction and waits out the delay again.</summary>
	public void ResetToBeginning()
	{
		started = false;
		factor = direction == Direction.Reverse ? 1 : 0;
		Sample(factor);
	}

	void Update()
	{
		if (!started)
		{
			started = true;
			startTime = Time.time + delay;
		}
		if (Time.time < startTime) return;
		float step = duration > 0 ? Time.deltaTime / duration : 1;
		factor = Mathf.Clamp(factor + (int)direction * step, 0f, 1f);
		Sample(factor);
		if (factor == (direction == Direction.Forward ? 1 : 0))
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void Sample(float factor);
}

/// <summary>Fades the widget on its object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1;
	public float to = 1;
	private float own = 1;

	public float value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : own; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; else own = value; }
	}

	protected override void Sample(float factor)
	{
		value = from + (to - from) * factor;
	}
}

/// <summary>Scales its object.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void Sample(float factor)
	{
		value = from + (to - from) * factor;
	}
}
