// Stand-in for DOTween's TweenExtensions (control) and TweenSettingsExtensions (settings chained
// on a new tween).
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		/// <summary>Resumes a paused tween; a new tween already plays.</summary>
		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && t.active) t.playing = true;
			return t;
		}

		/// <summary>Stops the tween for good; with complete, it first jumps to its end and runs OnComplete.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null) t.Kill(complete);
		}

		public static bool IsPlaying(this Tween t)
		{
			return t != null && t.active && t.playing;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onComplete = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onUpdate = action;
			return t;
		}

		/// <summary>Seconds to wait before the tween starts (only before it has started).</summary>
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && !t.started) t.delay = delay;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null) t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
			return t;
		}

		/// <summary>With true the tween runs on unscaled time, so it plays on while the game is paused.</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			if (t != null) t.independentUpdate = isIndependentUpdate;
			return t;
		}
	}
}
