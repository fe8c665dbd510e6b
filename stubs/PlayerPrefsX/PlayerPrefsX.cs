// Stand-in for PlayerPrefsX (the community ArrayPrefs2 script): a working replacement on PlayerPrefs; bools as int 1/0, arrays as JSON text; a missing array key gives an empty array.
using System.Text.Json;
using UnityEngine;

/// <summary>
/// All array methods go through SetArray and GetArray, so every element type shares one JSON
/// encoding. GetVector2 stores a two-float array and returns the default unless exactly two values
/// come back.
/// </summary>
public static class PlayerPrefsX
{
	public static void SetBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}

	public static bool GetBool(string name, bool defaultValue)
	{
		return PlayerPrefs.HasKey(name) ? PlayerPrefs.GetInt(name) == 1 : defaultValue;
	}

	public static void SetVector2(string key, Vector2 vector)
	{
		SetFloatArray(key, new float[] { vector.x, vector.y });
	}

	public static Vector2 GetVector2(string key, Vector2 defaultValue)
	{
		float[] xy = GetFloatArray(key);
		return xy.Length == 2 ? new Vector2(xy[0], xy[1]) : defaultValue;
	}

	public static void SetIntArray(string key, int[] intArray)
	{
		SetArray(key, intArray);
	}

	public static int[] GetIntArray(string key)
	{
		return GetArray<int>(key);
	}

	public static void SetFloatArray(string key, float[] floatArray)
	{
		SetArray(key, floatArray);
	}

	public static float[] GetFloatArray(string key)
	{
		return GetArray<float>(key);
	}

	public static void SetStringArray(string key, string[] stringArray)
	{
		SetArray(key, stringArray);
	}

	public static string[] GetStringArray(string key)
	{
		return GetArray<string>(key);
	}

	public static void SetBoolArray(string key, bool[] boolArray)
	{
		SetArray(key, boolArray);
	}

	public static bool[] GetBoolArray(string key)
	{
		return GetArray<bool>(key);
	}

	static void SetArray<T>(string key, T[] array)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(array));
	}

	static T[] GetArray<T>(string key)
	{
		if (!PlayerPrefs.HasKey(key))
			return new T[0];
		try
		{
			return JsonSerializer.Deserialize<T[]>(PlayerPrefs.GetString(key)) ?? new T[0];
		}
		catch (JsonException)
		{
			return new T[0];
		}
	}
}
