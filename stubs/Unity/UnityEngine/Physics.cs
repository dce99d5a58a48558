// Stand-in for Unity's physics (Collider, BoxCollider, Physics, RaycastHit, LayerMask, Bounds):
// colliders keep their state; a raycast hits the nearest enabled collider of an active object whose
// bounds (the world box around it) the ray passes through. There is no other physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public bool isTrigger { get; set; }

		/// <summary>The world box around the collider: a point at the object's position for a bare collider.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		internal override void CopyStateTo(Component copy)
		{
			Collider c = (Collider)copy;
			c.enabled = enabled;
			c.isTrigger = isTrigger;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;

		/// <summary>The box's eight corners taken to the world; the box around them.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
				Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f;
					Vector3 w = transform.TransformPoint(corner);
					min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
					max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
				}
				Bounds b = new Bounds();
				b.SetMinMax(min, max);
				return b;
			}
		}

		internal override void CopyStateTo(Component copy)
		{
			base.CopyStateTo(copy);
			BoxCollider b = (BoxCollider)copy;
			b.center = center;
			b.size = size;
		}
	}

	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 extents { get; set; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public Bounds(Vector3 center, Vector3 size) : this()
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			extents = (max - min) * 0.5f;
			center = min + extents;
		}

		/// <summary>Where the ray enters the box (0 when it starts inside), by the slab test.</summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = 0f, far = float.MaxValue;
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			for (int axis = 0; axis < 3; axis++)
			{
				float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float la = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z;
				float ha = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
				if (Math.Abs(da) < 1e-8f)
				{
					if (oa < la || oa > ha)
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				float t1 = (la - oa) / da, t2 = (ha - oa) / da;
				if (t1 > t2)
				{
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				near = Math.Max(near, t1);
				far = Math.Min(far, t2);
				if (near > far)
				{
					distance = 0f;
					return false;
				}
			}
			distance = near;
			return true;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider on an active object whose bounds the ray meets.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			float best = maxDistance;
			bool hit = false;
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				float distance;
				if (!c.enabled || !c.bounds.IntersectRay(ray, out distance) || distance > best) continue;
				best = distance;
				hit = true;
				hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(distance), distance = distance };
			}
			return hit;
		}
	}

	public struct LayerMask
	{
		/// <summary>Unity's built-in layers; a project's own layers are not known here.</summary>
		private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 },
			{ "TransparentFX", 1 },
			{ "Ignore Raycast", 2 },
			{ "Water", 4 },
			{ "UI", 5 }
		};

		/// <summary>The layer's index, or -1 for a name that is not a layer.</summary>
		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}
}
