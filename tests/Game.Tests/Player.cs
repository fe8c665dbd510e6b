using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the device for the tests: a fresh install, or a relaunch that keeps the saved prefs.</summary>
static class Player
{
	/// <summary>Everything the game prints from here on (logs, alerts, opened URLs).</summary>
	public static System.IO.StringWriter CaptureLog()
	{
		var log = new System.IO.StringWriter();
		Console.SetOut(log);
		return log;
	}

	public static void FreshInstall()
	{
		EngineHost.Reset();
		ResetStatics();
	}

	/// <summary>The app is closed and opened again: objects and statics are gone, PlayerPrefs stay.</summary>
	public static void Relaunch()
	{
		EngineHost.Restart();
		ResetStatics();
	}

	static Dictionary<FieldInfo, object> initial;

	// Statics of the game's own classes and of the outside stand-ins start over, as in a new process:
	// each field gets back the value its type initializer gave it (a copy, for arrays and collections).
	static void ResetStatics()
	{
		if (initial == null)
		{
			initial = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(Intro).Assembly.GetTypes().Concat(typeof(AnalyticsTracker).Assembly.GetTypes()))
			{
				if (t.ContainsGenericParameters || (t.Namespace ?? "").StartsWith("UnityEngine")) continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral) initial[f] = Copy(f.GetValue(null));
			}
		}
		foreach (var (f, value) in initial)
			if (f.IsInitOnly) f.GetValue(null)?.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(f.GetValue(null), null);
			else f.SetValue(null, Copy(value));
	}

	static object Copy(object value)
	{
		if (value is Array a) return a.Clone();
		if (value is System.Collections.ICollection && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
		return value;
	}
}
