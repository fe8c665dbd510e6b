// Stand-in for Unity's yield instructions and Coroutine (Unity engine): the player loop resumes each as Unity does.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's yield instructions; an AsyncOperation here finishes only through Complete,
	/// which raises completed.
	/// </summary>
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Engine.CoroutineState state;

		internal Coroutine(Engine.CoroutineState state) { this.state = state; }
	}

	public abstract class CustomYieldInstruction : System.Collections.IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext() { return keepWaiting; }

		public void Reset() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		public float waitTime { get; set; }
		readonly float until;

		public WaitForSecondsRealtime(float time)
		{
			waitTime = time;
			until = Time.realtimeSinceStartup + time;
		}

		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }

		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;

		public bool isDone { get { return done; } }

		/// <summary>
		/// Only 0 or 1 here, unlike Unity, which also reports values in between.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }

		public event Action<AsyncOperation> completed;

		internal void Complete()
		{
			done = true;
			completed?.Invoke(this);
		}
	}
}
