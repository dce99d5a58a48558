// Stand-in for UnityEngine.MonoBehaviour: the message methods (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy) found by name as Unity does, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awakeCalled;
		internal bool startCalled;
		internal bool enableState;
		internal bool registered;

		/// <summary>
		/// Here this is only stored and starts false, while Unity's useGUILayout defaults to true
		/// and decides whether the OnGUI layout pass runs.
		/// </summary>
		public bool useGUILayout { get; set; }

		internal void RefreshState(bool goActive)
		{
			if (destroyed) return;
			if (goActive && !awakeCalled)
			{
				awakeCalled = true;
				Send("Awake");
				if (destroyed) return;
			}
			bool shouldEnable = goActive && enabled && gameObject.activeInHierarchy;
			if (shouldEnable && !enableState)
			{
				enableState = true;
				PlayerLoop.Register(this);
				Send("OnEnable");
			}
			else if (!shouldEnable && enableState)
			{
				enableState = false;
				Send("OnDisable");
			}
			if (!gameObject.activeInHierarchy) PlayerLoop.StopCoroutines(this, null);
		}

		internal override void DestroyComponent()
		{
			if (destroyed) return;
			if (enableState)
			{
				enableState = false;
				Send("OnDisable");
			}
			if (awakeCalled) Send("OnDestroy");
			PlayerLoop.StopCoroutines(this, null);
			PlayerLoop.CancelInvokes(this, null);
			base.DestroyComponent();
		}

		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static MethodInfo FindMessage(Type type, string method)
		{
			Dictionary<string, MethodInfo> map;
			if (!messages.TryGetValue(type, out map)) messages[type] = map = new Dictionary<string, MethodInfo>();
			MethodInfo mi;
			if (map.TryGetValue(method, out mi)) return mi;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == method && m.GetParameters().Length == 0 && !m.IsGenericMethod) { mi = m; break; }
				}
				if (mi != null) break;
			}
			map[method] = mi;
			return mi;
		}

		internal bool HasMessage(string method) { return FindMessage(GetType(), method) != null; }

		/// <summary>Calls a message method if the script has one; an exception is logged, as Unity does.</summary>
		internal void Send(string method)
		{
			MethodInfo mi = FindMessage(GetType(), method);
			if (mi == null) return;
			try
			{
				object result = mi.Invoke(this, null);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy || destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return PlayerLoop.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo mi = FindMessage(GetType(), methodName);
			return mi == null ? null : StartCoroutine((IEnumerator)mi.Invoke(this, null));
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) PlayerLoop.StopCoroutine(routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			if (routine != null) PlayerLoop.StopCoroutines(this, routine);
		}

		public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { PlayerLoop.CancelInvokes(this, null); }

		public void CancelInvoke(string methodName) { PlayerLoop.CancelInvokes(this, methodName); }

		public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal int resumeFrame;
		internal bool done;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext() { return keepWaiting; }

		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private readonly float until;

		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }

		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}

	public class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }

		public override bool keepWaiting { get { return !predicate(); } }
	}

	public class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }

		public override bool keepWaiting { get { return predicate(); } }
	}
}
