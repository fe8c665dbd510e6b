// The host's part of the Unity stand-in (not a Unity API): used only by example/, tests and runs to play the engine.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Builders by scene name: each creates the objects that scene holds, as Unity would load them.</summary>
		public static Dictionary<string, Action> Scenes { get { return SceneManager.builders; } }

		/// <summary>Exceptions that scripts threw (Unity logs them and goes on).</summary>
		public static IReadOnlyList<Exception> Exceptions { get { return Engine.exceptions; } }

		/// <summary>Clears every object, scene, pref, timer and setting, as a fresh start of the player.</summary>
		public static void Reset()
		{
			Restart();
			PlayerPrefs.ResetState();
		}

		/// <summary>The player quits and starts again: as Reset, but the saved PlayerPrefs stay, as on a device.</summary>
		public static void Restart()
		{
			Engine.Reset();
			SceneManager.ResetState();
			Time.ResetState();
			Input.EndFrame();
			Resources.ResetState();
			Application.ResetState();
		}

		/// <summary>Loads the first scene (build index 0) and runs its first frame.</summary>
		public static void Start(string sceneName)
		{
			SceneManager.LoadScene(sceneName);
			Frame();
		}

		/// <summary>Builds objects outside a scene load, deferring Awake/OnEnable until all exist, as a scene load does.</summary>
		public static void Build(Action build)
		{
			Engine.BeginDefer();
			try { build(); }
			finally { Engine.EndDefer(); }
		}

		public static void Frame(int count = 1)
		{
			for (int i = 0; i < count; i++) Engine.Frame();
		}

		/// <summary>Lets real (unscaled) seconds pass, a frame per Time.step.</summary>
		public static void Wait(float seconds) { Frame(Math.Max(1, (int)Math.Ceiling(seconds / Time.step - 1e-4))); }

		/// <summary>The key counts as pressed during the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.Press(key); }

		/// <summary>The last URL that Application.OpenURL opened, and whether Application.Quit was called.</summary>
		public static string LastOpenedURL { get { return Application.lastOpenedURL; } }

		public static bool QuitRequested { get { return Application.quitRequested; } }

		public static void SetReachability(NetworkReachability reachability) { Application.internetReachability = reachability; }
	}
}
