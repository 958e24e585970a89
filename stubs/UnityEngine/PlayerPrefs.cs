// Stands in for the Unity engine: PlayerPrefs, a key-value store kept in one JSON file whose path the host sets
// (Engine.PrefsPath). Save() writes the file; setting the path loads it. Each key holds one type: reading it as
// another type gives the default, as in Unity.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static string s_Path;
		static Dictionary<string, int> s_Ints = new Dictionary<string, int>();
		static Dictionary<string, float> s_Floats = new Dictionary<string, float>();
		static Dictionary<string, string> s_Strings = new Dictionary<string, string>();

		static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions { WriteIndented = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

		class Store
		{
			public Dictionary<string, int> ints { get; set; }
			public Dictionary<string, float> floats { get; set; }
			public Dictionary<string, string> strings { get; set; }
		}

		internal static void Reset()
		{
			s_Path = null;
			Clear();
		}

		static void Clear()
		{
			s_Ints = new Dictionary<string, int>();
			s_Floats = new Dictionary<string, float>();
			s_Strings = new Dictionary<string, string>();
		}

		internal static void LoadFrom(string path)
		{
			s_Path = path;
			Clear();
			if (path == null || !File.Exists(path))
				return;
			Store store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), s_Json);
			if (store == null)
				return;
			if (store.ints != null)
				s_Ints = store.ints;
			if (store.floats != null)
				s_Floats = store.floats;
			if (store.strings != null)
				s_Strings = store.strings;
		}

		public static void Save()
		{
			// With no path set, Save writes nothing and the values live only in memory, unlike
			// Unity, whose Save always writes to the platform's preference store.
			if (s_Path == null)
				return;
			Store store = new Store { ints = s_Ints, floats = s_Floats, strings = s_Strings };
			string dir = Path.GetDirectoryName(Path.GetFullPath(s_Path));
			if (!string.IsNullOrEmpty(dir))
				Directory.CreateDirectory(dir);
			File.WriteAllText(s_Path, JsonSerializer.Serialize(store, s_Json));
		}

		static void Forget(string key)
		{
			s_Ints.Remove(key);
			s_Floats.Remove(key);
			s_Strings.Remove(key);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return s_Ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static void SetInt(string key, int value)
		{
			Forget(key);
			s_Ints[key] = value;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			float v;
			return s_Floats.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static void SetFloat(string key, float value)
		{
			Forget(key);
			s_Floats[key] = value;
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return s_Strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static void SetString(string key, string value)
		{
			Forget(key);
			s_Strings[key] = value;
		}

		public static void DeleteKey(string key)
		{
			Forget(key);
		}
	}
}
