// Stand-in for UnityEngine.SceneManagement (Unity engine): loads take effect on the next frame; the host builds each scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal readonly SceneManager.SceneData data;

		internal Scene(SceneManager.SceneData data) { this.data = data; }

		public string name { get { return data == null ? null : data.name; } }

		public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }

		public bool isLoaded { get { return data != null && data.loaded; } }

		public int handle { get { return data == null ? 0 : data.handle; } }

		public bool IsValid() { return data != null; }

		public GameObject[] GetRootGameObjects()
		{
			SceneManager.SceneData d = data;
			return Engine.liveObjects.Where(g => g.transform.parent == null && g.sceneData == d).ToArray();
		}

		public override bool Equals(object o) { return o is Scene s && s.data == data; }

		public override int GetHashCode() { return handle; }
	}

	public static class SceneManager
	{
		internal class SceneData
		{
			public string name;
			public int buildIndex, handle;
			public bool loaded = true, dontDestroy;
		}

		class Pending
		{
			public string name;
			public LoadSceneMode mode;
			public bool unload;
			public AsyncOperation op;
		}

		static int nextHandle;
		static readonly List<SceneData> loaded = new List<SceneData>();
		static readonly List<Pending> pending = new List<Pending>();
		static SceneData active, dontDestroy;
		static bool started;

		/// <summary>The build list: index 0 is the first scene; names are added as they are first loaded.</summary>
		internal static readonly List<string> buildScenes = new List<string>();

		/// <summary>The host's part: creates the objects that a scene holds, by scene name.</summary>
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		static SceneManager() { ResetState(); }

		internal static void ResetState()
		{
			loaded.Clear(); pending.Clear(); buildScenes.Clear(); builders.Clear();
			started = false;
			sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
			active = NewScene("Untitled");
			loaded.Add(active);
			dontDestroy = NewScene("DontDestroyOnLoad");
			dontDestroy.dontDestroy = true;
		}

		static SceneData NewScene(string name)
		{
			int index = buildScenes.IndexOf(name);
			if (index < 0 && name != "Untitled" && name != "DontDestroyOnLoad")
			{
				buildScenes.Add(name);
				index = buildScenes.Count - 1;
			}
			return new SceneData { name = name, buildIndex = index, handle = ++nextHandle };
		}

		internal static SceneData ActiveSceneData { get { return active; } }

		internal static void MoveToDontDestroy(GameObject root) { root.sceneData = dontDestroy; }

		public static int sceneCount { get { return loaded.Count; } }

		public static Scene GetActiveScene() { return new Scene(active); }

		public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }

		public static Scene GetSceneByName(string name) { return new Scene(loaded.FirstOrDefault(s => s.name == name)); }

		static string NameOf(int buildIndex)
		{
			if (buildIndex >= 0 && buildIndex < buildScenes.Count) return buildScenes[buildIndex];
			Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings");
			return null;
		}

		public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }

		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadSceneAsync(sceneBuildIndex, mode); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			string name = NameOf(sceneBuildIndex);
			return name == null ? null : LoadSceneAsync(name, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			// Any scene name is queued and later added to the build list, unlike Unity, which logs
			// an error and returns null for a scene that is not in the build settings.
			Pending p = new Pending { name = sceneName, mode = mode, op = new AsyncOperation() };
			pending.Add(p);
			return p.op;
		}

		[Obsolete("Use SceneManager.UnloadSceneAsync.")]
		public static bool UnloadScene(string sceneName)
		{
			SceneData s = loaded.FirstOrDefault(d => d.name == sceneName);
			if (s == null) return false;
			Unload(s);
			return true;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			// Even the only loaded scene is accepted here and replaced by a new Untitled scene
			// when unloaded, unlike Unity, which refuses to unload the last loaded scene and
			// returns null.
			if (!loaded.Any(d => d.name == sceneName) && !pending.Any(p => !p.unload && p.name == sceneName))
			{
				Debug.Log("Scene to unload is invalid: " + sceneName);
				return null;
			}
			Pending p = new Pending { name = sceneName, unload = true, op = new AsyncOperation() };
			pending.Add(p);
			return p.op;
		}

		public static AsyncOperation UnloadSceneAsync(Scene scene) { return scene.IsValid() ? UnloadSceneAsync(scene.name) : null; }

		static void Unload(SceneData s)
		{
			loaded.Remove(s);
			s.loaded = false;
			foreach (GameObject root in new Scene(s).GetRootGameObjects()) Engine.DestroyNow(root);
			if (active == s)
			{
				if (loaded.Count == 0) loaded.Add(NewScene("Untitled"));
				active = loaded[0];
			}
			sceneUnloaded?.Invoke(new Scene(s));
		}

		// Called by the player loop at the start of a frame: the loads and unloads asked for before it.
		internal static void ProcessPending()
		{
			Pending[] now = pending.ToArray();
			pending.Clear();
			foreach (Pending p in now)
			{
				if (p.unload)
				{
					SceneData s = loaded.FirstOrDefault(d => d.name == p.name);
					if (s != null) Unload(s);
					p.op.Complete();
					continue;
				}
				Load(p.name, p.mode);
				p.op.Complete();
			}
		}

		static void Load(string name, LoadSceneMode mode)
		{
			Scene old = GetActiveScene();
			if (mode == LoadSceneMode.Single)
				foreach (SceneData s in loaded.ToArray()) Unload(s);
			SceneData scene = NewScene(name);
			if (mode == LoadSceneMode.Single)
			{
				loaded.Clear();
				active = scene;
			}
			loaded.Add(scene);
			SceneData previous = active;
			active = scene;
			Engine.BeginDefer();
			try
			{
				if (builders.TryGetValue(name, out Action build)) build();
			}
			catch (Exception e) { Engine.LogException(e); }
			finally
			{
				active = mode == LoadSceneMode.Single ? scene : previous;
				Engine.EndDefer();
			}
			if (mode == LoadSceneMode.Single)
			{
				activeSceneChanged?.Invoke(old, new Scene(scene));
			}
			sceneLoaded?.Invoke(new Scene(scene), mode);
			// As in Unity, the first scene of the player gets no OnLevelWasLoaded.
			if (mode == LoadSceneMode.Single && started) Engine.MessageAll("OnLevelWasLoaded", scene.buildIndex);
			started = true;
		}
	}
}
