// Stand-in for UnityEngine.GameObject, Component and Behaviour: the hierarchy, activation and
// component lookup that src relies on; a destroyed hierarchy's scripts all get OnDisable before
// any of it is destroyed. GetComponentInChildren looks at the object itself first
// whether or not it is active (the engine version the game was made with did; SPUI_Fight recolours
// its hidden helicopter countdown so), then at its active children.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool active = true;
		internal bool sceneRoot;
		internal bool keepOnLoad;
		private Transform trans;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, !PlayerLoop.BuildingAsset) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			trans = new Transform();
			trans.Attach(this);
			components.Add(trans);
			sceneRoot = inScene;
			if (inScene) PlayerLoop.AddRoot(this);
		}

		public Transform transform { get { return trans; } }

		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for others.
		/// </summary>
		public int layer { get; set; }

		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = trans; t != null; t = t.parent)
				{
					if (!t.gameObject.active) return false;
				}
				return true;
			}
		}

		/// <summary>Part of the running scene (not a prefab asset or a copy still being built).</summary>
		internal bool InScene { get { return !destroyed && trans.root.gameObject.sceneRoot; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			PlayerLoop.RefreshActive(this);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>
		/// RequireComponent and DisallowMultipleComponent are not honoured here; Unity adds the
		/// required components first and refuses a second copy of a component marked with the
		/// latter.
		/// </summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && InScene) mb.RefreshState(activeInHierarchy);
			return c;
		}

		internal Component AddComponentInactive(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c.GetType().Name == type && !c.destroyed) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			Component own = GetComponent(typeof(T));
			if (own != null) return (T)(object)own;
			Component[] all = GetComponentsInChildren(typeof(T), includeInactive);
			return all.Length > 0 ? (T)(object)all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			Component[] all = GetComponentsInChildren(typeof(T), includeInactive);
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++) result[i] = (T)(object)all[i];
			return result;
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(this, type, includeInactive, list);
			return list.ToArray();
		}

		private static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			}
			for (int i = 0; i < go.trans.childCount; i++) Collect(go.trans.GetChild(i).gameObject, type, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = trans; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		/// <summary>An active object by name, or by path from a root when the name holds a '/'.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject root in PlayerLoop.SceneRoots())
			{
				if (!root.activeInHierarchy) continue;
				if (name.IndexOf('/') >= 0)
				{
					string path = name.TrimStart('/');
					int slash = path.IndexOf('/');
					if (root.name != path.Substring(0, slash)) continue;
					Transform t = root.trans.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					continue;
				}
				GameObject found = FindActive(root, name);
				if (found != null) return found;
			}
			return null;
		}

		private static GameObject FindActive(GameObject go, string name)
		{
			if (!go.active) return null;
			if (go.name == name) return go;
			for (int i = 0; i < go.trans.childCount; i++)
			{
				GameObject found = FindActive(go.trans.GetChild(i).gameObject, name);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>
		/// An undefined tag simply finds nothing here; Unity throws a UnityException when the tag
		/// is not defined in the Tag Manager.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in PlayerLoop.SceneRoots())
			{
				foreach (Transform t in root.GetComponentsInChildren<Transform>(false))
				{
					if (t.gameObject.tag == tag) list.Add(t.gameObject);
				}
			}
			return list.ToArray();
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>Copies this object, its components and children into objects outside the scene.</summary>
		internal GameObject CloneHierarchy(Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(name, false);
			copy.active = active;
			copy.layer = layer;
			copy.tag = tag;
			map[this] = copy;
			map[trans] = copy.trans;
			copy.trans.CopyLocal(trans);
			foreach (Component c in components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = copy.AddComponentInactive(c.GetType());
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)cc).SetEnabledSilently(b.enabled);
				c.CopyStateTo(cc);
				map[c] = cc;
			}
			for (int i = 0; i < trans.childCount; i++)
			{
				GameObject child = trans.GetChild(i).gameObject.CloneHierarchy(map);
				child.trans.SetParentRaw(copy.trans);
			}
			return copy;
		}

		/// <summary>Puts a copy built by CloneHierarchy into the scene and wakes its components.</summary>
		internal void Activate()
		{
			if (trans.parent == null)
			{
				sceneRoot = true;
				PlayerLoop.AddRoot(this);
			}
			PlayerLoop.RefreshActive(this);
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			DisableBeforeDestroy();
			for (int i = trans.childCount - 1; i >= 0; i--) trans.GetChild(i).gameObject.DestroyNow();
			foreach (Component c in components.ToArray()) c.DestroyComponent();
			destroyed = true;
			trans.DetachFromParent();
			PlayerLoop.RemoveRoot(this);
		}

		/// <summary>As Unity does, every script of the hierarchy gets OnDisable before any part of it is destroyed.</summary>
		private void DisableBeforeDestroy()
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.enableState && !mb.destroyed)
				{
					mb.enableState = false;
					mb.Send("OnDisable");
				}
			}
			for (int i = trans.childCount - 1; i >= 0; i--) trans.GetChild(i).gameObject.DisableBeforeDestroy();
		}

		internal void RemoveComponent(Component c) { components.Remove(c); }
	}

	public class Component : Object
	{
		private GameObject owner;

		internal void Attach(GameObject go) { owner = go; }

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }

		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }

		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

		public bool CompareTag(string t) { return owner.tag == t; }

		/// <summary>Engine state (not serialised fields) that a copy of this component takes over.</summary>
		internal virtual void CopyStateTo(Component copy) { }

		internal virtual void DestroyComponent()
		{
			destroyed = true;
		}

		/// <summary>
		/// Nothing stops a Transform from being removed here; Unity refuses to destroy a Transform
		/// component and logs an error.
		/// </summary>
		internal override void DestroyNow()
		{
			if (destroyed) return;
			DestroyComponent();
			if (owner != null) owner.RemoveComponent(this);
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && gameObject.InScene) mb.RefreshState(gameObject.activeInHierarchy);
			}
		}

		internal void SetEnabledSilently(bool value) { isEnabled = value; }

		public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
	}
}
