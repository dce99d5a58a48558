// Stand-in for Unity's legacy Animation, AnimationState and Animator: no clip data and nothing
// moves; a state plays over its length (0 unless the host sets it) on Time.deltaTime, then stops.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal bool playing;

		internal AnimationState(string name) { this.name = name; }

		public string name { get; private set; }

		/// <summary>Seconds; there are no clips here, so 0 unless the host sets it.</summary>
		public float length { get; set; }

		public float time { get; set; }

		public float speed { get; set; } = 1f;

		public bool enabled { get { return playing; } set { playing = value; } }
	}

	public sealed class Animation : Behaviour
	{
		private static readonly List<Animation> running = new List<Animation>();
		private static bool hooked;

		private readonly List<AnimationState> states = new List<AnimationState>();
		private readonly Queue<string> queued = new Queue<string>();

		/// <summary>The state for a clip name; one is made for any name.</summary>
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
				{
					if (s.name == name) return s;
				}
				AnimationState made = new AnimationState(name);
				states.Add(made);
				return made;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
				{
					if (s.playing) return true;
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			foreach (AnimationState s in states)
			{
				if (s.name == name) return s.playing;
			}
			return false;
		}

		/// <summary>Plays the default clip, taken here as the first state this component has.</summary>
		public bool Play()
		{
			if (states.Count == 0) return false;
			return Play(states[0].name);
		}

		/// <summary>Stops the other states; a state already playing goes on from where it is.</summary>
		public bool Play(string animation)
		{
			queued.Clear();
			return PlayState(animation);
		}

		private bool PlayState(string animation)
		{
			AnimationState target = this[animation];
			foreach (AnimationState s in states)
			{
				if (s != target && s.playing) StopState(s);
			}
			target.playing = true;
			Run(this);
			return true;
		}

		/// <summary>No blending here: a cross-fade is a Play.</summary>
		public void CrossFade(string animation) { Play(animation); }

		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		/// <summary>Plays the clip once the states playing now have finished.</summary>
		public AnimationState CrossFadeQueued(string animation)
		{
			AnimationState s = this[animation];
			if (isPlaying) queued.Enqueue(animation);
			else Play(animation);
			return s;
		}

		public void Stop()
		{
			foreach (AnimationState s in states) StopState(s);
			queued.Clear();
		}

		public void Stop(string name)
		{
			foreach (AnimationState s in states)
			{
				if (s.name == name) StopState(s);
			}
		}

		private static void StopState(AnimationState s)
		{
			s.playing = false;
			s.time = 0f;
		}

		private static void Run(Animation a)
		{
			if (!hooked)
			{
				hooked = true;
				PlayerLoop.Tick += Advance;
				PlayerLoop.Resetting += running.Clear;
			}
			if (!running.Contains(a)) running.Add(a);
		}

		/// <summary>Each frame: playing states of enabled, active animations move on by deltaTime.</summary>
		private static void Advance()
		{
			foreach (Animation a in running.ToArray())
			{
				if (a.destroyed || a.gameObject == null || a.gameObject.destroyed)
				{
					running.Remove(a);
					continue;
				}
				if (!a.enabled || !a.gameObject.activeInHierarchy) continue;
				foreach (AnimationState s in a.states.ToArray())
				{
					if (!s.playing) continue;
					s.time += Time.deltaTime * s.speed;
					if (s.time >= s.length || s.time < 0f) StopState(s);
				}
				if (!a.isPlaying && a.queued.Count > 0) a.PlayState(a.queued.Dequeue());
				if (!a.isPlaying) running.Remove(a);
			}
		}

		internal override void CopyStateTo(Component copy)
		{
			Animation a = (Animation)copy;
			foreach (AnimationState s in states) a[s.name].length = s.length;
		}
	}

	/// <summary>Animator state: its parameters only (there is no controller here).</summary>
	public sealed class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { bools[name] = value; }

		public bool GetBool(string name)
		{
			bool b;
			return bools.TryGetValue(name, out b) && b;
		}

		/// <summary>Stops playback: there is none to stop; the parameters stay.</summary>
		public void Stop() { }

		internal override void CopyStateTo(Component copy)
		{
			Animator a = (Animator)copy;
			foreach (KeyValuePair<string, bool> pair in bools) a.bools[pair.Key] = pair.Value;
		}
	}
}
