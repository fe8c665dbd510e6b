// Stand-in for Prime31's Etcetera plugin (EtceteraAndroid, EtceteraAndroidManager): alerts print their text; no permission is granted.
#pragma warning disable CS0067 // events the stand-in never raises
using System;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		public static void showAlert(string title, string message, string positiveButton)
		{
			Console.WriteLine("[alert] " + title + ": " + message + " [" + positiveButton + "]");
		}

		public static void showAlert(string title, string message, string positiveButton, string negativeButton)
		{
			Console.WriteLine("[alert] " + title + ": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
		}

		/// <summary>
		/// Always false here, so no permission ever reads as granted; requestPermissions only
		/// prints and never brings an answer.
		/// </summary>
		public static bool checkSelfPermission(string permission)
		{
			return false;
		}

		public static bool shouldShowRequestPermissionRationale(string permission)
		{
			return false;
		}

		public static void requestPermissions(string[] permissions, int requestCode)
		{
			Console.WriteLine("[permission request] " + string.Join(", ", permissions));
		}
	}

	public static class EtceteraAndroidManager
	{
		public static event Action<string> alertButtonClickedEvent;
	}
}
