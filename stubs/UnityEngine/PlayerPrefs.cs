// Stand-in for UnityEngine.PlayerPrefs: one JSON file (env PLAYERPREFS_PATH, default playerprefs.json), saved on every change.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static JObject prefs;
		static string path;

		static JObject Prefs { get { if (prefs == null) Load(); return prefs; } }

		internal static void Load()
		{
			path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
			if (string.IsNullOrEmpty(path)) path = "playerprefs.json";
			string text = File.Exists(path) ? File.ReadAllText(path) : "";
			prefs = string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
		}

		public static void Save()
		{
			if (prefs != null) File.WriteAllText(path, prefs.ToString(Formatting.Indented));
		}

		/// <summary>
		/// Writes the file on every change, while Unity writes only on Save or when the application
		/// quits.
		/// </summary>
		static void Set(string key, JToken value) { Prefs[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		static JToken Get(string key, JTokenType type)
		{
			JToken t = Prefs[key];
			return t != null && t.Type == type ? t : null;
		}
		public static int GetInt(string key, int defaultValue = 0) { JToken t = Get(key, JTokenType.Integer); return t == null ? defaultValue : (int)t; }
		public static float GetFloat(string key, float defaultValue = 0) { JToken t = Get(key, JTokenType.Float) ?? Get(key, JTokenType.Integer); return t == null ? defaultValue : (float)t; }
		public static string GetString(string key, string defaultValue = "") { JToken t = Get(key, JTokenType.String); return t == null ? defaultValue : (string)t; }

		public static bool HasKey(string key) { return Prefs[key] != null; }
		public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
		public static void DeleteAll() { Prefs.RemoveAll(); Save(); }
	}
}
