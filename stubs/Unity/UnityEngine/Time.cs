// Stand-in for UnityEngine.Time, advanced by PlayerLoop.Frame.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		private static Stopwatch clock = Stopwatch.StartNew();
		private static float levelLoadTime;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

		/// <summary>
		/// deltaTime is the real delta times timeScale with no cap, whereas Unity clamps it to
		/// Time.maximumDeltaTime.
		/// </summary>
		internal static void Advance(float realDelta)
		{
			unscaledDeltaTime = realDelta;
			unscaledTime += realDelta;
			deltaTime = realDelta * timeScale;
			time += deltaTime;
		}

		internal static void EndFrame() { frameCount++; }

		internal static void LevelLoaded() { levelLoadTime = time; }

		internal static void Reset()
		{
			clock = Stopwatch.StartNew();
			time = deltaTime = unscaledTime = unscaledDeltaTime = levelLoadTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
