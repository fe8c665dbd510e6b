// Stand-in for UnityEngine.Application (Unity engine): an Android player; URLs and quitting are printed, levels load through SceneManager.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, Android = 11 }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		internal static string lastOpenedURL;
		internal static bool quitRequested;

		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		// A folder of this process under the temp folder, the same for the whole run.
		public static string persistentDataPath { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-persistent-" + Environment.ProcessId)).FullName;

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Console.WriteLine("OpenURL: " + url);
		}

		/// <summary>
		/// Only records and prints; the program keeps running.
		/// </summary>
		public static void Quit()
		{
			quitRequested = true;
			Console.WriteLine("Application.Quit");
		}

		public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
		public static void LoadLevel(int index) => SceneManager.LoadScene(index);
		public static void LoadLevelAdditive(string name) => SceneManager.LoadScene(name, LoadSceneMode.Additive);
		public static void LoadLevelAdditive(int index) => SceneManager.LoadScene(index, LoadSceneMode.Additive);
		public static AsyncOperation LoadLevelAsync(string name) => SceneManager.LoadSceneAsync(name);

		internal static void ResetState()
		{
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			lastOpenedURL = null;
			quitRequested = false;
		}
	}
}
