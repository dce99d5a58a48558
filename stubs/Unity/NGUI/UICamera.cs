// Stand-in for NGUI's UICamera: nothing is drawn; the host delivers taps through Notify, which calls
// the named message method on the components of an object, as NGUI does, and Raycast finds UI under
// the finger only during the host's tap on the UI.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	private static readonly List<UICamera> cameras = new List<UICamera>();
	private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> handlers = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
	private static GameObject selected;

	static UICamera()
	{
		PlayerLoop.Resetting += () => selected = null;
	}

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	/// <summary>The camera of the first enabled UICamera.</summary>
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera c in cameras)
			{
				if (c != null && c.isActiveAndEnabled) return c.cachedCamera;
			}
			return null;
		}
	}

	/// <summary>The object that has the focus (an input being typed in); changing it sends OnSelect.</summary>
	public static GameObject selectedObject
	{
		get { return selected; }
		set
		{
			if (selected == value) return;
			GameObject old = selected;
			selected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	/// <summary>UI is under the finger only in the frame of the host's tap on the UI (Input.Tap).</summary>
	public static bool Raycast(Vector3 inPos) { return Input.TappedUI; }

	/// <summary>
	/// Calls the method funcName (OnClick, OnPress(bool), OnSelect(bool), OnDrag(Vector2),
	/// OnDrop(GameObject)...) on every enabled component of an active go that has one.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy || string.IsNullOrEmpty(funcName)) return;
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			if (mb == null || !mb.isActiveAndEnabled) continue;
			MethodInfo mi = FindHandler(mb.GetType(), funcName, obj);
			if (mi == null) continue;
			try
			{
				mi.Invoke(mb, mi.GetParameters().Length == 0 ? null : new object[] { obj });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			if (go == null || !go.activeInHierarchy) return;
		}
	}

	private static MethodInfo FindHandler(Type type, string name, object arg)
	{
		Dictionary<string, MethodInfo[]> byName;
		if (!handlers.TryGetValue(type, out byName)) handlers[type] = byName = new Dictionary<string, MethodInfo[]>();
		MethodInfo[] found;
		if (!byName.TryGetValue(name, out found))
		{
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= 1) list.Add(m);
				}
			}
			byName[name] = found = list.ToArray();
		}
		MethodInfo noArg = null;
		foreach (MethodInfo m in found)
		{
			ParameterInfo[] p = m.GetParameters();
			if (p.Length == 0)
			{
				if (noArg == null) noArg = m;
				continue;
			}
			Type pt = p[0].ParameterType;
			if (arg == null ? !pt.IsValueType : pt.IsInstanceOfType(arg)) return m;
		}
		return noArg;
	}

	private void OnEnable()
	{
		if (!cameras.Contains(this)) cameras.Add(this);
	}

	private void OnDisable() { cameras.Remove(this); }
}
