// Stand-in for UnityEngine.iOS NotificationServices and LocalNotification (Unity engine): no notification ever arrives.
namespace UnityEngine.iOS
{
	public class LocalNotification
	{
		public string alertBody { get; set; }
	}

	public static class NotificationServices
	{
		public static LocalNotification[] localNotifications => new LocalNotification[0];
	}
}
