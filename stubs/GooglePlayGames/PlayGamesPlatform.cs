// Stand-in for the Google Play Games plugin for Unity (GooglePlayGames.PlayGamesPlatform): never signs in.
using System;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

		public static PlayGamesPlatform Instance
		{
			get { return instance; }
		}

		public static PlayGamesPlatform Activate()
		{
			return instance;
		}

		public void Authenticate(Action<bool> callback)
		{
			callback(false);
		}

		public bool IsAuthenticated()
		{
			return false;
		}

		public void ReportProgress(string achievementId, double progress, Action<bool> callback)
		{
			callback(false);
		}
	}
}
