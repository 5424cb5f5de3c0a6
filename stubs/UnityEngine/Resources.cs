// Stand-in for UnityEngine.Resources, TextAsset, ScriptableObject and JsonUtility: assets are files under Resources/
// beside the running assemblies, and prefab templates the host made (Engine.CreatePrefab).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class ScriptableObject : Object { }

	public sealed class TextAsset : Object
	{
		byte[] mBytes;
		internal TextAsset(string name, byte[] bytes) { mName = name; mBytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(mBytes); } }
		public byte[] bytes { get { return (byte[])mBytes.Clone(); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<(string, Type), Object> sCache = new Dictionary<(string, Type), Object>();
		/// <summary>
		/// Only these three extensions load as TextAsset here, while Unity also imports other text
		/// files such as .bytes, .csv and .yaml.
		/// </summary>
		static readonly string[] sTextExtensions = { ".txt", ".xml", ".json" };

		static string root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// A template for GameObject/Component types; then TextAsset (.txt .xml .json), AudioClip (.wav),
		/// and any other Object type from <path>.json. Missing: null.
		internal static Object Load(string path, Type type)
		{
			if (World.sPrefabs.TryGetValue(path, out GameObject prefab) && !prefab.mDestroyed)
			{
				if (type.IsAssignableFrom(typeof(GameObject))) return prefab;
				if (typeof(Component).IsAssignableFrom(type)) return prefab.getComponent(type);
			}
			if (sCache.TryGetValue((path, type), out Object cached)) return cached;
			Object asset = null;
			string full = Path.Combine(root, path);
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in sTextExtensions)
					if (File.Exists(full + ext)) { asset = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(full + ext)); break; }
			if (asset == null && type.IsAssignableFrom(typeof(AudioClip)) && File.Exists(full + ".wav"))
				asset = AudioClip.LoadWav(full + ".wav", Path.GetFileName(path));
			if (asset == null && type != typeof(Object) && !type.IsAbstract && !typeof(Component).IsAssignableFrom(type)
				&& type != typeof(GameObject) && File.Exists(full + ".json"))
			{
				asset = (Object)Activator.CreateInstance(type, true);
				asset.mName = Path.GetFileName(path);
				JsonUtility.FromJsonOverwrite(File.ReadAllText(full + ".json"), asset);
			}
			if (asset != null) sCache[(path, type)] = asset;
			return asset;
		}
	}

	/// Fills public and [SerializeField] fields from JSON (nested [Serializable] classes, lists, arrays, enums by
	/// number or name; a string in a field of a UnityEngine.Object type is a Resources path loaded as that type).
	public static class JsonUtility
	{
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				populate(objectToOverwrite, doc.RootElement);
		}

		static void populate(object target, JsonElement obj)
		{
			if (obj.ValueKind != JsonValueKind.Object) return;
			FieldInfo[] fields = Cloner.fieldsOf(target.GetType());
			foreach (JsonProperty p in obj.EnumerateObject())
			{
				FieldInfo f = Array.Find(fields, x => x.Name == p.Name);
				if (f != null) f.SetValue(target, convert(p.Value, f.FieldType, f.GetValue(target)));
			}
		}

		static object convert(JsonElement e, Type t, object existing)
		{
			if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? existing : null;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			// Accepting an enum by name is specific to this stub; Unity's JsonUtility reads enums
			// only as numbers.
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
			if (t == typeof(bool)) return e.GetBoolean();
			if (t.IsPrimitive)
				return Convert.ChangeType(t == typeof(float) || t == typeof(double) ? (object)e.GetDouble() : e.GetInt64(), t);
			// Unity's JsonUtility writes such references as an object holding an instance ID, not
			// a path; here any value but a string gives null.
			if (typeof(Object).IsAssignableFrom(t)) return e.ValueKind == JsonValueKind.String ? Resources.Load(e.GetString(), t) : null;
			if (t.IsArray)
			{
				var items = new List<object>();
				foreach (JsonElement x in e.EnumerateArray()) items.Add(convert(x, t.GetElementType(), null));
				Array a = Array.CreateInstance(t.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in e.EnumerateArray()) list.Add(convert(x, t.GetGenericArguments()[0], null));
				return list;
			}
			object value = existing ?? Activator.CreateInstance(t, true);
			populate(value, e);
			return value;
		}
	}
}
