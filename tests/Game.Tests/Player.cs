using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the device for the tests: a fresh install, or a relaunch that keeps the saved prefs.</summary>
static class Player
{
	public static void FreshInstall()
	{
		EngineHost.Reset();
		ResetStatics();
		AnalyticsTracker.Clear();
	}

	/// <summary>The app is closed and opened again: objects and statics are gone, PlayerPrefs stay.</summary>
	public static void Relaunch()
	{
		var saved = SavedPrefs();
		EngineHost.Reset();
		RestorePrefs(saved);
		ResetStatics();
	}

	static (FieldInfo, object)[] SavedPrefs()
	{
		var fields = typeof(PlayerPrefs).GetFields(BindingFlags.Static | BindingFlags.NonPublic);
		return Array.ConvertAll(fields, f => (f, Clone(f.GetValue(null))));
	}

	static object Clone(object o) => o is System.Collections.IDictionary d ? Activator.CreateInstance(o.GetType(), d) : o;

	static void RestorePrefs((FieldInfo, object)[] saved)
	{
		foreach (var (f, v) in saved)
			if (!f.IsInitOnly) f.SetValue(null, v);
			else if (v is System.Collections.IDictionary src && f.GetValue(null) is System.Collections.IDictionary dst)
				foreach (System.Collections.DictionaryEntry e in src) dst[e.Key] = e.Value;
	}

	// Statics of the game's own classes start over, as in a new process.
	static void ResetStatics()
	{
		foreach (Type t in typeof(Intro).Assembly.GetTypes().Concat(typeof(AnalyticsTracker).Assembly.GetTypes()))
		{
			if (t.ContainsGenericParameters || (t.Namespace ?? "").StartsWith("UnityEngine")) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			t.TypeInitializer?.Invoke(null, null);
		}
	}
}
