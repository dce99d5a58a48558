// Stand-in for DOTween's Tween, Tweener, TweenCallback and Ease: a tween starts playing when made,
// waits out its delay, then moves its value from where it stood to the end value over its
// duration on the frame loop (PlayerLoop.Tick), sets the end value, and runs OnUpdate/OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Unset,
		Linear,
		InQuad,
		OutQuad,
		InOutQuad
	}

	public abstract class Tween
	{
		internal float duration;
		internal float delay;
		internal float elapsed;
		internal bool active = true;
		internal bool playing = true;
		internal bool started;
		internal bool independentUpdate;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal TweenCallback onUpdate;

		/// <summary>The engine object the tween drives; the tween dies quietly with it.</summary>
		internal UnityEngine.Object target;

		/// <summary>Takes the value the tween starts from.</summary>
		internal abstract void Startup();

		/// <summary>Sets the value at a point of the way, 0 (start) to 1 (end).</summary>
		internal abstract void Apply(float k);

		internal bool TargetGone { get { return !ReferenceEquals(target, null) && target == null; } }

		internal void Advance()
		{
			if (!active || !playing) return;
			if (TargetGone)
			{
				active = false;
				return;
			}
			elapsed += independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
			if (elapsed < delay) return;
			if (!started)
			{
				started = true;
				Startup();
			}
			float k = duration <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / duration);
			Apply(Eased(k));
			Run(onUpdate);
			if (k >= 1f)
			{
				active = false;
				Run(onComplete);
			}
		}

		/// <summary>Kill(true): jumps to the end and runs OnComplete first.</summary>
		internal void Kill(bool complete)
		{
			if (!active) return;
			active = false;
			if (!complete || TargetGone) return;
			if (!started)
			{
				started = true;
				Startup();
			}
			Apply(1f);
			Run(onComplete);
		}

		private float Eased(float k)
		{
			switch (ease)
			{
				case Ease.InQuad: return k * k;
				case Ease.OutQuad: return k * (2f - k);
				case Ease.InOutQuad: return k < 0.5f ? 2f * k * k : -1f + (4f - 2f * k) * k;
				default: return k;
			}
		}

		private static void Run(TweenCallback callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	public sealed class Tweener : Tween
	{
		private readonly Action begin;
		private readonly Action<float> set;

		/// <summary>begin takes the start value; set(k) puts the value at k of the way to the end.</summary>
		internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> set)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
			this.set = set;
			TweenRunner.Add(this);
		}

		internal override void Startup() { begin(); }

		internal override void Apply(float k) { set(k); }
	}

	/// <summary>Moves every live tween on each frame; all are dropped when the player starts over.</summary>
	internal static class TweenRunner
	{
		private static readonly List<Tween> tweens = new List<Tween>();

		static TweenRunner()
		{
			PlayerLoop.Tick += Update;
			PlayerLoop.Resetting += tweens.Clear;
		}

		internal static void Add(Tween t) { tweens.Add(t); }

		private static void Update()
		{
			foreach (Tween t in tweens.ToArray()) t.Advance();
			tweens.RemoveAll(t => !t.active);
		}
	}
}
