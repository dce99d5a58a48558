// Stand-in for UnityEngine.SceneManagement.SceneManager. Scenes are not written: loading one
// destroys the roots that DontDestroyOnLoad did not keep, runs the builder the host registered
// for that scene (if any) and raises sceneLoaded. The load happens at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool isLoaded { get { return name != null; } }
	}

	public static class SceneManager
	{
		private static readonly List<string> buildOrder = new List<string>();
		private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		private static Scene active;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		/// <summary>Host API: a scene the build holds, in build order, with what it contains.</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!buildOrder.Contains(name)) buildOrder.Add(name);
			builders[name] = build;
		}

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName) { Queue(sceneName); }

		public static void LoadScene(int sceneBuildIndex) { Queue(buildOrder[sceneBuildIndex]); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return Queue(sceneName); }

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Queue(buildOrder[sceneBuildIndex]); }

		private static AsyncOperation Queue(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			PlayerLoop.QueueSceneLoad(() => Load(sceneName, op));
			return op;
		}

		/// <summary>Host API: loads a scene at once (the first scene, at start).</summary>
		public static void Load(string sceneName, AsyncOperation op = null)
		{
			PlayerLoop.UnloadScene();
			active = new Scene { name = sceneName, buildIndex = buildOrder.IndexOf(sceneName) };
			Time.LevelLoaded();
			Action build;
			if (builders.TryGetValue(sceneName, out build)) build();
			if (op != null) op.Complete();
			if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
		}
	}
}
