// Stand-in for NGUI's UITweener: plays from 'from' to 'to' over duration seconds (after delay) in
// Update, forward or in reverse, once, looping or ping-ponging. A Once tween ends on its end value,
// turns itself off and runs onFinished with UITweener.current set.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	[NonSerialized] private float factor;
	[NonSerialized] private int direction = 1;
	[NonSerialized] private bool started;
	[NonSerialized] private float startTime;

	/// <summary>How far the tween is, 0 (from) to 1 (to).</summary>
	public float tweenFactor { get { return factor; } set { factor = Mathf.Clamp01(value); } }

	private float Now { get { return ignoreTimeScale ? Time.unscaledTime : Time.time; } }

	private void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started)
		{
			started = true;
			startTime = Now + delay;
		}
		if (Now < startTime) return;
		float step = duration > 0f ? delta / duration : 1000f;
		factor += step * direction;
		if (style == Style.Loop)
		{
			if (factor > 1f) factor -= Mathf.Floor(factor);
			else if (factor < 0f) factor -= Mathf.Floor(factor);
		}
		else if (style == Style.PingPong)
		{
			if (factor > 1f)
			{
				factor = 1f - (factor - Mathf.Floor(factor));
				direction = -1;
			}
			else if (factor < 0f)
			{
				factor = -factor;
				factor -= Mathf.Floor(factor);
				direction = 1;
			}
		}
		bool done = style == Style.Once && (factor >= 1f || factor <= 0f);
		factor = Mathf.Clamp01(factor);
		Sample(factor, done);
		if (done) Finish();
	}

	private void Finish()
	{
		enabled = false;
		UITweener previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onFinished);
		}
		finally
		{
			current = previous;
		}
	}

	/// <summary>Sets the tweened value for a factor (0 from .. 1 to), eased by method.</summary>
	public void Sample(float f, bool isFinished)
	{
		f = Mathf.Clamp01(f);
		switch (method)
		{
			case Method.EaseIn:
				f = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
				break;
			case Method.EaseOut:
				f = Mathf.Sin(0.5f * Mathf.PI * f);
				break;
			case Method.EaseInOut:
				f = f - Mathf.Sin(2f * Mathf.PI * f) / (2f * Mathf.PI);
				break;
		}
		OnUpdate(f, isFinished);
	}

	protected abstract void OnUpdate(float f, bool isFinished);

	/// <summary>Plays forward (towards 'to') or in reverse from where it is.</summary>
	public void Play(bool forward)
	{
		direction = forward ? 1 : -1;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	/// <summary>Back to the start of the current direction ('from' going forward), delay included.</summary>
	public void ResetToBeginning()
	{
		started = false;
		factor = direction < 0 ? 1f : 0f;
		Sample(factor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

	public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }

	public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

	public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

	public void RemoveOnFinished(EventDelegate del) { EventDelegate.Remove(onFinished, del); }

	/// <summary>The tween T of go (added if missing), restarted forward from its beginning over duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.started = false;
		tween.duration = duration;
		tween.factor = 0f;
		tween.direction = 1;
		tween.enabled = true;
		return tween;
	}

	/// <summary>For Begin with no time: the end value at once, and off.</summary>
	protected void FinishAtOnce()
	{
		if (duration > 0f) return;
		Sample(1f, true);
		enabled = false;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = tween.value;
		tween.to = pos;
		tween.FinishAtOnce();
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = tween.value;
		tween.to = scale;
		tween.FinishAtOnce();
		return tween;
	}
}

/// <summary>Tweens the alpha of the object's UIWidget or UIPanel.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			return rect != null ? rect.alpha : 1f;
		}
		set
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null) rect.alpha = value;
		}
	}

	protected override void OnUpdate(float f, bool isFinished) { value = Mathf.Lerp(from, to, f); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = tween.value;
		tween.to = alpha;
		tween.FinishAtOnce();
		return tween;
	}
}

/// <summary>Tweens the colour of the object's UIWidget.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			return w != null ? w.color : Color.white;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.color = value;
		}
	}

	protected override void OnUpdate(float f, bool isFinished) { value = Color.Lerp(from, to, f); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = Begin<TweenColor>(go, duration);
		tween.from = tween.value;
		tween.to = color;
		tween.FinishAtOnce();
		return tween;
	}
}
