// Stand-in for Unity's ParticleSystem: no particles; whether it plays, its simulated time and
// whether emission is on are kept.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		private bool emitting = true;

		public bool isPlaying { get; private set; }

		/// <summary>Seconds simulated since the system last started.</summary>
		public float time { get; private set; }

		/// <summary>A handle on the system's emission settings, as Unity's module structs are.</summary>
		public EmissionModule emission { get { return new EmissionModule(this); } }

		public void Play()
		{
			if (!isPlaying) time = 0f;
			isPlaying = true;
		}

		public void Stop() { isPlaying = false; }

		public void Simulate(float t, bool withChildren, bool restart)
		{
			if (restart) time = 0f;
			time += t;
			if (withChildren)
			{
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
				{
					if (child != this) child.Simulate(t, false, restart);
				}
			}
		}

		internal override void CopyStateTo(Component copy)
		{
			((ParticleSystem)copy).emitting = emitting;
		}

		public struct EmissionModule
		{
			private readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system) { this.system = system; }

			public bool enabled
			{
				get { return system.emitting; }
				set { system.emitting = value; }
			}
		}
	}
}
