// Stand-in for UnityEngine.Time and Input (Unity engine): one fixed step a frame, timeScale; keys the host presses.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public const float step = 0.02f;
		static float scale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float fixedDeltaTime { get; set; } = step;
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = System.Math.Max(0f, value); }
		}

		/// <summary>
		/// Each frame advances by the fixed 0.02 s step, unlike Unity, where frame deltas follow
		/// real time; realtimeSinceStartup here follows the same count.
		/// </summary>
		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = step;
			unscaledTime += step;
			deltaTime = step * scale;
			time += deltaTime;
		}

		internal static void ResetState()
		{
			scale = 1f;
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
			fixedDeltaTime = step;
			frameCount = 0;
		}
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		internal static void Press(KeyCode key) { down.Add(key); }

		internal static void EndFrame() { down.Clear(); }
	}

	public enum KeyCode
	{
		Escape = 27, C = 99, T = 116
	}
}
