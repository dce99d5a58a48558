// Stand-in for the Unity player's frame loop (not a Unity API): the host (stubs/Player) calls
// Frame() about 30 times a second. Each frame runs Start, FixedUpdate (once for each fixed step of
// game time the frame covers), Update, Invoke timers, coroutines,
// LateUpdate, end-of-frame coroutines, then the destroys queued during the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		private class InvokeTimer
		{
			public MonoBehaviour target;
			public string method;
			public float at;
			public float repeat;
		}

		private static readonly List<GameObject> roots = new List<GameObject>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
		private static readonly List<Object> destroyQueue = new List<Object>();
		private static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
		private static bool inEndOfFrame;
		/// <summary>The game time up to which FixedUpdate has run, in steps of Time.fixedDeltaTime.</summary>
		private static float fixedTime;
		private static readonly List<Action> sceneLoads = new List<Action>();

		internal static void QueueSceneLoad(Action load) { sceneLoads.Add(load); }

		/// <summary>Runs each frame after the Update calls (the tween engines hang on it).</summary>
		internal static event Action Tick;

		/// <summary>Runs when the player starts over (Reset), for the stand-ins' own state.</summary>
		internal static event Action Resetting;

		/// <summary>Set while Resources builds a prefab asset: new objects stay out of the scene.</summary>
		public static bool BuildingAsset;

		/// <summary>Runs on the frame loop's thread at the start of the next frame.</summary>
		private static readonly Queue<Action> mainThreadQueue = new Queue<Action>();

		public static void RunOnMainThread(Action action)
		{
			lock (mainThreadQueue) mainThreadQueue.Enqueue(action);
		}

		internal static void AddRoot(GameObject go)
		{
			if (!roots.Contains(go)) roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

		public static GameObject[] SceneRoots()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in roots)
			{
				if (!go.destroyed && go.transform.parent == null) list.Add(go);
			}
			return list.ToArray();
		}

		internal static void Register(MonoBehaviour mb)
		{
			if (mb.registered) return;
			mb.registered = true;
			behaviours.Add(mb);
		}

		/// <summary>Brings every component below go in line with its active state.</summary>
		internal static void RefreshActive(GameObject go)
		{
			if (!go.InScene) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) mb.RefreshState(active);
				if (go.destroyed) return;
			}
			Transform t = go.transform;
			for (int i = 0; i < t.childCount; i++)
			{
				GameObject child = t.GetChild(i).gameObject;
				RefreshActive(child);
				if (i < t.childCount && t.GetChild(i).gameObject != child) i--;
			}
		}

		/// <summary>One frame of the player, deltaTime seconds of real time after the last.</summary>
		public static void Frame(float deltaTime)
		{
			Time.Advance(deltaTime);
			Action[] pending;
			lock (mainThreadQueue)
			{
				pending = mainThreadQueue.ToArray();
				mainThreadQueue.Clear();
			}
			foreach (Action a in pending) Guard(a);

			// WaitForFixedUpdate coroutines resume once, at the start of the frame and before any
			// FixedUpdate, while Unity resumes them after each fixed step's FixedUpdate.
			ResumeCoroutines(typeof(WaitForFixedUpdate));
			RunStarts();
			while (fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				fixedTime += Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (Live(mb) && mb.startCalled) mb.Send("FixedUpdate");
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (Live(mb) && mb.startCalled) mb.Send("Update");
			}
			if (Tick != null) Guard(Tick);
			RunInvokes();
			ResumeCoroutines(null);
			RunStarts();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (Live(mb) && mb.startCalled) mb.Send("LateUpdate");
			}
			inEndOfFrame = true;
			ResumeCoroutines(typeof(WaitForEndOfFrame));
			inEndOfFrame = false;
			ProcessDestroys();
			while (sceneLoads.Count > 0)
			{
				Action load = sceneLoads[0];
				sceneLoads.RemoveAt(0);
				Guard(load);
				ProcessDestroys();
			}
			behaviours.RemoveAll(mb => mb.destroyed);
			Time.EndFrame();
		}

		private static bool Live(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enableState && mb.gameObject.InScene;
		}

		private static void RunStarts()
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (!mb.startCalled && Live(mb))
				{
					mb.startCalled = true;
					mb.Send("Start");
				}
			}
		}

		private static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		internal static void DestroyLater(Object obj, float t)
		{
			delayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		private static void ProcessDestroys()
		{
			for (int i = delayedDestroys.Count - 1; i >= 0; i--)
			{
				if (Time.time >= delayedDestroys[i].Value)
				{
					QueueDestroy(delayedDestroys[i].Key);
					delayedDestroys.RemoveAt(i);
				}
			}
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch)
				{
					if (Object.IsAlive(o)) Guard(o.DestroyNow);
				}
			}
		}

		/// <summary>Destroys every root that DontDestroyOnLoad did not keep, as a scene load does.</summary>
		internal static void UnloadScene()
		{
			foreach (GameObject go in SceneRoots())
			{
				if (!go.keepOnLoad) Guard(go.DestroyNow);
			}
		}

		/// <summary>Destroys everything and starts the clock again (a new run of the player).</summary>
		public static void Reset()
		{
			foreach (GameObject go in SceneRoots()) Guard(go.DestroyNow);
			roots.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			delayedDestroys.Clear();
			sceneLoads.Clear();
			lock (mainThreadQueue) mainThreadQueue.Clear();
			if (Resetting != null) Guard(Resetting);
			Time.Reset();
			fixedTime = 0f;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.root = routine;
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			for (int i = coroutines.Count - 1; i >= 0; i--)
			{
				Coroutine co = coroutines[i];
				if (co.owner == owner && (routine == null || co.root == routine))
				{
					co.done = true;
					coroutines.RemoveAt(i);
				}
			}
		}

		private static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					StopCoroutine(co);
					return;
				}
				if (co.done) return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						StopCoroutine(co);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction) && !(y is WWW))
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				co.waitFor = y;
				co.resumeFrame = Time.frameCount + 1;
				WaitForSeconds wfs = y as WaitForSeconds;
				if (wfs != null) co.resumeAt = Time.time + wfs.seconds;
				if (y is WaitForEndOfFrame && !inEndOfFrame) co.resumeFrame = Time.frameCount;
				return;
			}
		}

		private static bool Ready(Coroutine co, Type phase)
		{
			object y = co.waitFor;
			if (phase == typeof(WaitForEndOfFrame)) return y is WaitForEndOfFrame && Time.frameCount >= co.resumeFrame;
			if (phase == typeof(WaitForFixedUpdate)) return y is WaitForFixedUpdate && Time.frameCount >= co.resumeFrame;
			if (y is WaitForEndOfFrame || y is WaitForFixedUpdate) return false;
			if (Time.frameCount < co.resumeFrame && !(y is Coroutine)) return false;
			if (y is WaitForSeconds) return Time.time >= co.resumeAt;
			if (y is Coroutine) return ((Coroutine)y).done;
			if (y is CustomYieldInstruction) return !((CustomYieldInstruction)y).keepWaiting;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			if (y is WWW) return ((WWW)y).isDone;
			return true;
		}

		private static void ResumeCoroutines(Type phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner == null || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					StopCoroutine(co);
					continue;
				}
				if (Ready(co, phase)) Step(co);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
		{
			invokes.Add(new InvokeTimer { target = target, method = method, at = Time.time + delay, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return invokes.Exists(i => i.target == target && i.method == method);
		}

		private static void RunInvokes()
		{
			foreach (InvokeTimer inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv)) continue;
				if (inv.target.destroyed)
				{
					invokes.Remove(inv);
					continue;
				}
				if (Time.time < inv.at || !inv.target.gameObject.activeInHierarchy) continue;
				if (inv.repeat > 0f) inv.at += inv.repeat;
				else invokes.Remove(inv);
				MethodInfo mi = MonoBehaviour.FindMessage(inv.target.GetType(), inv.method);
				// A method that is not found is skipped with no message, while Unity logs an error
				// that the method couldn't be called.
				if (mi != null) inv.target.Send(inv.method);
			}
		}
	}
}
