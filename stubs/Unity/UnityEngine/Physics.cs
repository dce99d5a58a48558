// Stand-in for Unity's physics (Collider, BoxCollider, Physics, RaycastHit, LayerMask): colliders
// keep their state, but there is no physics world, so a raycast hits nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public bool isTrigger { get; set; }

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

		internal override void CopyStateTo(Component copy)
		{
			base.CopyStateTo(copy);
			BoxCollider b = (BoxCollider)copy;
			b.center = center;
			b.size = size;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>No physics world: nothing is ever hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			return false;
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
