// Stand-in for UnityEngine.JsonUtility: public fields (and SerializeField ones), no properties,
// handed on to System.Text.Json.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private static JsonSerializerOptions Options(bool pretty)
		{
			DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(FieldsOnly);
			return new JsonSerializerOptions
			{
				IncludeFields = true,
				WriteIndented = pretty,
				TypeInfoResolver = resolver,
				NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals
			};
		}

		private static readonly JsonSerializerOptions compact = Options(false);
		private static readonly JsonSerializerOptions indented = Options(true);

		/// <summary>
		/// Public fields marked NonSerialized are still written and read here, and nested types
		/// need no Serializable attribute; Unity's JsonUtility leaves both out.
		/// </summary>
		private static void FieldsOnly(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object) return;
			for (int i = info.Properties.Count - 1; i >= 0; i--)
			{
				if (!(info.Properties[i].AttributeProvider is FieldInfo)) info.Properties.RemoveAt(i);
			}
			foreach (FieldInfo f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
			{
				if (!f.IsDefined(typeof(SerializeField), false)) continue;
				JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
				FieldInfo field = f;
				p.Get = o => field.GetValue(o);
				p.Set = (o, v) => field.SetValue(o, v);
				info.Properties.Add(p);
			}
		}

		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? indented : compact);
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			// System.Text.Json also fills dictionaries here; Unity's JsonUtility does not
			// serialize them.
			return JsonSerializer.Deserialize(json, type, compact);
		}

		/// <summary>Fields named in the JSON are written into the object; the others keep their values.</summary>
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				Type type = objectToOverwrite.GetType();
				foreach (JsonProperty prop in doc.RootElement.EnumerateObject())
				{
					FieldInfo f = type.GetField(prop.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f == null || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
					f.SetValue(objectToOverwrite, JsonSerializer.Deserialize(prop.Value.GetRawText(), f.FieldType, compact));
				}
			}
		}
	}
}
