// Stand-in for UnityEngine.Animator (Unity engine): keeps the state asked for, plays nothing.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// Stand-in only: the state last passed to Play (null after StopPlayback).
		public string playingState { get; private set; }
		public void Play(string stateName) => playingState = stateName;
		public void StopPlayback() => playingState = null;
	}
}
