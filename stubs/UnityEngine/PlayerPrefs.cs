// Stand-in for UnityEngine.PlayerPrefs (Unity engine): an in-memory store of int, float and string values.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> store = new Dictionary<string, object>();

		// As in Unity, a key holding another type reads as the default.
		static T Get<T>(string key, T defaultValue) => store.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => store[key] = value;
		public static void SetFloat(string key, float value) => store[key] = value;
		public static void SetString(string key, string value) => store[key] = value;
		public static bool HasKey(string key) => store.ContainsKey(key);
		public static void Save() { }

		internal static void ResetState() => store.Clear();
	}
}
