// Stand-in for Unity's AudioSource: state only, no sound output: a clip started is logged. A played
// clip counts as playing while it loops, or until its length has passed on the (unscaled) clock.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		private bool started;
		private float startedAt;

		private AudioClip current;

		/// <summary>Changing the clip stops the one playing.</summary>
		public AudioClip clip
		{
			get { return current; }
			set
			{
				if (!ReferenceEquals(value, current)) started = false;
				current = value;
			}
		}

		public float volume { get; set; } = 1f;

		public float pitch { get; set; } = 1f;

		public bool loop { get; set; }

		public bool mute { get; set; }

		public bool isPlaying
		{
			get
			{
				if (!started || clip == null) return false;
				if (loop) return true;
				return Time.unscaledTime - startedAt < clip.length;
			}
		}

		public void Play()
		{
			Debug.Log("AudioSource.Play " + (clip == null ? "" : clip.name));
			started = true;
			startedAt = Time.unscaledTime;
		}

		public void Stop() { started = false; }

		internal override void CopyStateTo(Component copy)
		{
			AudioSource a = (AudioSource)copy;
			a.clip = clip;
			a.volume = volume;
			a.pitch = pitch;
			a.loop = loop;
			a.mute = mute;
		}
	}
}
