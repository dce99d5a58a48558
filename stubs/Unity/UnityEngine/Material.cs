// Stand-in for Unity's Material and Shader: no rendering; a material is a bag of named colour,
// float and texture properties (a new one has _Color white and _MainTex).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private Shader(string name) { this.name = name; }

		/// <summary>There are no shader assets here: any name gives a shader of that name.</summary>
		public static Shader Find(string name) { return new Shader(name); }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
			colors["_Color"] = Color.white;
			textures["_MainTex"] = null;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Shader shader { get; set; }

		/// <summary>Geometry (2000) unless set.</summary>
		public int renderQueue { get; set; } = 2000;

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public Vector2 mainTextureScale
		{
			get
			{
				Vector2 s;
				return scales.TryGetValue("_MainTex", out s) ? s : Vector2.one;
			}
			set { scales["_MainTex"] = value; }
		}

		/// <summary>Whether the material holds a value for the property.</summary>
		public bool HasProperty(string propertyName)
		{
			return colors.ContainsKey(propertyName) || floats.ContainsKey(propertyName) || textures.ContainsKey(propertyName);
		}

		/// <summary>A colour property, (0, 0, 0, 0) when the material has none of that name.</summary>
		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : default(Color);
		}

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }

		public float GetFloat(string propertyName)
		{
			float f;
			return floats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }

		/// <summary>Nothing is drawn; the pass counts as set.</summary>
		public bool SetPass(int pass) { return true; }
	}
}
