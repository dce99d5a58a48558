// Stand-in for UnityEngine.Application, Screen, Input, Handheld and their enums. The host sets
// persistentDataPath; OpenURL and Quit are logged and reported to the host.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		ChineseSimplified = 40,
		ChineseTraditional = 41
	}

	public static class Application
	{
		private static string persistent;

		/// <summary>The folder for the player's own files; the host points it where it wants.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (persistent == null) persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
				return persistent;
			}
			set
			{
				persistent = value;
				Directory.CreateDirectory(value);
			}
		}

		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static bool isPlaying { get { return true; } }

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		/// <summary>Raised when the game asks to quit; the host ends its loop.</summary>
		public static event Action quitting;

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			if (quitting != null) quitting();
		}

		/// <summary>The last address handed to OpenURL (there is no browser here).</summary>
		public static string lastOpenedURL { get; private set; }

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Debug.Log("Application.OpenURL " + url);
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Handheld
	{
		/// <summary>No video output: the movie is logged and counts as played at once.</summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie " + path);
			return true;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		A = 97,
		Menu = 319
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// No touch screen: the host's tap on the UI (Tap) is one mouse press and release in the frame
	/// that follows, at the current mousePosition; a touch (Press, then Release) holds the button
	/// down from the frame after Press to the frame after Release.
	/// </summary>
	public static class Input
	{
		private static int tapFrame = -1;
		private static int downFrame = -1;
		private static int upFrame = -1;
		private static bool held;

		static Input()
		{
			PlayerLoop.Resetting += () =>
			{
				tapFrame = downFrame = upFrame = -1;
				held = false;
				mousePosition = Vector3.zero;
			};
		}

		public static void Tap() { tapFrame = Time.frameCount; }

		/// <summary>Whether this frame's press is the host's tap on the UI.</summary>
		public static bool TappedUI { get { return tapFrame == Time.frameCount; } }

		/// <summary>The host puts the finger down at a screen position (seen from the next frame).</summary>
		public static void Press(Vector3 position)
		{
			mousePosition = position;
			downFrame = Time.frameCount;
			held = true;
		}

		/// <summary>The host lifts the finger (seen from the next frame).</summary>
		public static void Release()
		{
			upFrame = Time.frameCount;
			held = false;
		}

		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { return new Touch(); }
		public static bool GetMouseButton(int button) { return button == 0 && (tapFrame == Time.frameCount || ((held || downFrame == Time.frameCount) && upFrame != Time.frameCount)); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && (tapFrame == Time.frameCount || downFrame == Time.frameCount); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && (tapFrame == Time.frameCount || upFrame == Time.frameCount); }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
	}
}
