// Stand-in for UnityEngine.Resources and TextAsset (Unity engine): text from src/Resources, blank placeholders otherwise.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text) { content = text; }

		public string text { get { return content; } }

		public override string ToString() { return content; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		internal static void ResetState() { assets.Clear(); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		// Untyped: the asset already at that path, else a blank texture (the common art asset).
		public static Object Load(string path)
		{
			return assets.TryGetValue(path, out Object found) ? found : Load(path, typeof(Texture2D));
		}

		public static Object Load(string path, Type type)
		{
			if (assets.TryGetValue(path, out Object found) && type.IsInstanceOfType(found)) return found;
			if (type.IsAssignableFrom(typeof(TextAsset)) && type != typeof(Object))
			{
				foreach (string ext in new[] { ".json", ".txt" })
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file)) return assets[path] = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				}
				return null;
			}
			// Any other missing path yields a fresh blank placeholder here, unlike Unity, which
			// returns null when nothing exists at the path.
			Object placeholder;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = new GameObject(Path.GetFileName(path), true);
				placeholder = type == typeof(GameObject) ? prefab : prefab.AddComponent(type);
				assets[path] = prefab;
				return placeholder;
			}
			placeholder = type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Object) ? new Texture2D(64, 64) : (Object)Activator.CreateInstance(type, true);
			placeholder.name = Path.GetFileName(path);
			return assets[path] = placeholder;
		}
	}
}
