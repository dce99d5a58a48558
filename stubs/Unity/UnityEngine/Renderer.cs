// Stand-in for Unity's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer),
// MeshFilter, Mesh, GL and RenderSettings: nothing is drawn, the state is kept.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material shared;
		private bool instanced;

		public bool enabled { get; set; } = true;

		public int sortingOrder { get; set; }

		/// <summary>The material as assigned; a renderer that never had one gets a blank Standard one.</summary>
		public Material sharedMaterial
		{
			get
			{
				if (shared == null) shared = new Material(Shader.Find("Standard"));
				return shared;
			}
			set
			{
				shared = value;
				instanced = false;
			}
		}

		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!instanced)
				{
					Material copy = new Material(sharedMaterial);
					copy.name = sharedMaterial.name + " (Instance)";
					shared = copy;
					instanced = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				instanced = true;
			}
		}

		internal override void CopyStateTo(Component copy)
		{
			Renderer r = (Renderer)copy;
			r.enabled = enabled;
			r.sortingOrder = sortingOrder;
			r.shared = sharedMaterial;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		private Vector3[] positions = new Vector3[2];

		public int positionCount
		{
			get { return positions.Length; }
			set { Array.Resize(ref positions, Math.Max(0, value)); }
		}

		public float startWidth { get; set; } = 1f;

		public float endWidth { get; set; } = 1f;

		public void SetVertexCount(int count) { positionCount = count; }

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition: index " + index + " out of bounds (" + positions.Length + " positions)");
				return;
			}
			positions[index] = position;
		}

		internal override void CopyStateTo(Component copy)
		{
			base.CopyStateTo(copy);
			LineRenderer l = (LineRenderer)copy;
			l.positions = (Vector3[])positions.Clone();
			l.startWidth = startWidth;
			l.endWidth = endWidth;
		}
	}

	public sealed class Mesh : Object
	{
		private Vector3[] verts = new Vector3[0];
		private Vector3[] norms = new Vector3[0];
		private Vector2[] uvs = new Vector2[0];
		private int[] tris = new int[0];

		/// <summary>The arrays are copied in and out, as Unity does.</summary>
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = Copy(value); } }

		public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = Copy(value); } }

		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = Copy(value); } }

		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = Copy(value); } }

		/// <summary>No bounds are kept (nothing is culled or drawn).</summary>
		public void RecalculateBounds() { }

		private static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		internal Mesh Duplicate()
		{
			Mesh m = new Mesh();
			m.name = name + " Instance";
			m.verts = verts;
			m.norms = norms;
			m.uvs = uvs;
			m.tris = tris;
			return m;
		}
	}

	public sealed class MeshFilter : Component
	{
		private Mesh shared;
		private bool instanced;

		public Mesh sharedMesh
		{
			get { return shared; }
			set
			{
				shared = value;
				instanced = false;
			}
		}

		/// <summary>This filter's own copy of its mesh, made on first use (an empty mesh when it has none).</summary>
		public Mesh mesh
		{
			get
			{
				if (!instanced)
				{
					shared = shared != null ? shared.Duplicate() : new Mesh();
					instanced = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				instanced = true;
			}
		}

		internal override void CopyStateTo(Component copy)
		{
			((MeshFilter)copy).shared = shared;
		}
	}

	/// <summary>Immediate-mode drawing: nothing is drawn here.</summary>
	public static class GL
	{
		public const int LINES = 1;

		public static void Begin(int mode) { }

		public static void End() { }

		public static void Color(Color c) { }

		public static void Vertex(Vector3 v) { }
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);

		public static float fogStartDistance { get; set; }

		public static float fogEndDistance { get; set; } = 300f;
	}
}
