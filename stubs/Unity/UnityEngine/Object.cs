// Stand-in for UnityEngine.Object: names, destruction (a destroyed object compares equal to null),
// Instantiate as a deep copy of a hierarchy, DontDestroyOnLoad and FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}

	public class Object
	{
		private static int nextId;
		private readonly int instanceId = ++nextId;
		private string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value ?? ""; } }

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return instanceId; }

		/// <summary>
		/// This gives the short type name, as in "Cube (GameObject)", while Unity prints the full
		/// one, as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// This is plain reference equality, so a destroyed object's Equals(null) is false here,
		/// while Unity's Equals treats a destroyed object as equal to null, as the == operator
		/// does.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		public override int GetHashCode() { return instanceId; }

		internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !IsAlive(a), bNull = !IsAlive(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return IsAlive(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) return;
			if (t > 0f) PlayerLoop.DestroyLater(obj, t);
			else PlayerLoop.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		/// <summary>
		/// allowDestroyingAssets is ignored and an asset is destroyed either way, while Unity
		/// refuses to destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsAlive(obj)) obj.DestroyNow();
		}

		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object o in FindObjectsOfType(typeof(T))) found.Add((T)o);
			return found.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject root in PlayerLoop.SceneRoots())
			{
				foreach (Component c in root.GetComponentsInChildren(typeof(Component), false))
				{
					if (type.IsInstanceOfType(c)) found.Add(c);
				}
				if (type == typeof(GameObject) || type == typeof(Object))
				{
					foreach (Transform t in root.GetComponentsInChildren<Transform>(false)) found.Add(t.gameObject);
				}
			}
			// An array of the type asked for, as Unity returns, so callers may cast it (Renderer[]).
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Object[])typed;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static Object Instantiate(Object original)
		{
			return CloneObject(original, null);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return CloneObject(original, parent);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// CloneObject activates the clone before position and rotation are set, so its Awake
			// and OnEnable run before the move, unlike Unity, where they already see the given
			// pose.
			Object clone = CloneObject(original, null);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : (clone is Component ? ((Component)clone).transform : null);
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)CloneObject(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)CloneObject(original, parent);
		}

		private static Object CloneObject(Object original, Transform parent)
		{
			if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp != null) go = comp.gameObject;
			if (go == null)
			{
				// Assets (TextAsset, AudioClip...) are copied field by field.
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = go.CloneHierarchy(map);
			clone.name = go.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			if (parent != null) clone.transform.SetParent(parent, false);
			clone.Activate();
			if (comp != null) return map[comp];
			return clone;
		}

		private static readonly Dictionary<Type, List<FieldInfo>> copiedFields = new Dictionary<Type, List<FieldInfo>>();

		/// <summary>
		/// The serialised fields of a component (public, or marked SerializeField), with references
		/// into the copied hierarchy pointed at their copies.
		/// </summary>
		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}

		private static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> list;
			if (copiedFields.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				if (t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine") break;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
				}
			}
			copiedFields[type] = list;
			return list;
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				if (map != null && map.TryGetValue(o, out mapped)) return mapped;
				return value;
			}
			if (value is Array)
			{
				Array a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) copy.Add(Remap(item, map));
				return copy;
			}
			// Any other reference, such as an instance of a Serializable class, is shared by the
			// original and the copy here, while Unity's Instantiate gives the copy its own deep
			// copy.
			return value;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
