// Stand-in for Unity's Camera: no rendering; its viewport rect and the orthographic mapping between
// screen (Screen.width/height), viewport and world points that src calls.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		/// <summary>The first enabled camera on an active object (one tagged MainCamera if any).</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		/// <summary>Normalised viewport on the screen, (0, 0, 1, 1) by default.</summary>
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		/// <summary>Half the viewport's height in world units (every camera here projects orthographically).</summary>
		public float orthographicSize { get; set; } = 5f;

		public float nearClipPlane { get; set; } = 0.3f;

		public float farClipPlane { get; set; } = 1000f;

		public float depth { get; set; }

		public int cullingMask { get; set; } = -1;

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public float aspect
		{
			get
			{
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
		}

		/// <summary>Viewport (0..1, z = distance along the view) to world, orthographic projection.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 local = new Vector3((position.x * 2f - 1f) * orthographicSize * aspect, (position.y * 2f - 1f) * orthographicSize, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfW = orthographicSize * aspect, halfH = orthographicSize;
			return new Vector3(halfW == 0f ? 0.5f : local.x / halfW * 0.5f + 0.5f, halfH == 0f ? 0.5f : local.y / halfH * 0.5f + 0.5f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			Vector3 viewport = new Vector3(p.width == 0f ? 0f : (position.x - p.x) / p.width, p.height == 0f ? 0f : (position.y - p.y) / p.height, position.z);
			return ViewportToWorldPoint(viewport);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}

		/// <summary>A ray from the near plane, straight along the camera's view.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			position.z = nearClipPlane;
			return new Ray(ScreenToWorldPoint(position), transform.forward);
		}

		internal override void CopyStateTo(Component copy)
		{
			Camera c = (Camera)copy;
			c.rect = rect;
			c.orthographicSize = orthographicSize;
			c.nearClipPlane = nearClipPlane;
			c.farClipPlane = farClipPlane;
			c.depth = depth;
			c.cullingMask = cullingMask;
		}
	}
}
