// Stand-in for Unity's legacy Animation, AnimationState and Animator: no clip data and nothing
// moves; a state plays over its length (0 unless the host sets it) on Time.deltaTime, then stops.
// A prefab layout can name an Animation's clips with their lengths in the stand-in's own field
// clipTable ("name seconds" entries separated by ';', with "loop" or "clamp" after the seconds for
// a clip whose wrap mode keeps it going past its end); such an Animation has only those clips.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	public sealed class AnimationState
	{
		internal bool playing;

		internal AnimationState(string name) { this.name = name; }

		public string name { get; private set; }

		/// <summary>Seconds; there are no clips here, so 0 unless the host sets it.</summary>
		public float length { get; set; }

		public float time { get; set; }

		public float speed { get; set; } = 1f;

		/// <summary>Once (the default) stops the state at its end, time back to 0; Loop and ClampForever keep it playing, its time going on.</summary>
		public WrapMode wrapMode { get; set; } = WrapMode.Default;

		internal bool StopsAtEnd { get { return wrapMode != WrapMode.Loop && wrapMode != WrapMode.ClampForever && wrapMode != WrapMode.PingPong; } }

		public bool enabled { get { return playing; } set { playing = value; } }
	}

	public sealed class Animation : Behaviour
	{
		private static readonly List<Animation> running = new List<Animation>();
		private static bool hooked;

		private readonly List<AnimationState> states = new List<AnimationState>();
		private readonly Queue<string> queued = new Queue<string>();
		private string clipTable;
		private bool tableRead;

		/// <summary>The state for a clip name: with a clip table, null for a clip it does not name; else one is made for any name.</summary>
		public AnimationState this[string name]
		{
			get
			{
				ReadTable();
				foreach (AnimationState s in states)
				{
					if (s.name == name) return s;
				}
				if (!string.IsNullOrEmpty(clipTable)) return null;
				AnimationState made = new AnimationState(name);
				states.Add(made);
				return made;
			}
		}

		private void ReadTable()
		{
			if (tableRead || string.IsNullOrEmpty(clipTable)) return;
			tableRead = true;
			foreach (string entry in clipTable.Split(';'))
			{
				string[] p = entry.Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
				if (p.Length < 2) continue;
				AnimationState s = new AnimationState(p[0]);
				s.length = float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture);
				if (p.Length > 2) s.wrapMode = p[2] == "loop" ? WrapMode.Loop : p[2] == "clamp" ? WrapMode.ClampForever : WrapMode.Once;
				states.Add(s);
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
			ReadTable();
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
			if (target == null) return false;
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
			if (s == null) return null;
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
					if ((s.time >= s.length || s.time < 0f) && s.StopsAtEnd) StopState(s);
				}
				if (!a.isPlaying && a.queued.Count > 0) a.PlayState(a.queued.Dequeue());
				if (!a.isPlaying) running.Remove(a);
			}
		}

		internal override void CopyStateTo(Component copy)
		{
			Animation a = (Animation)copy;
			a.clipTable = clipTable;
			a.ReadTable();
			foreach (AnimationState s in states)
			{
				AnimationState c = a[s.name];
				if (c == null) continue;
				c.length = s.length;
				c.wrapMode = s.wrapMode;
			}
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
