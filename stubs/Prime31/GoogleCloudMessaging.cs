// Stand-in for Prime31's Google Cloud Messaging plugin (GoogleCloudMessaging, GoogleCloudMessagingManager): registration fails as on a device with no push services.
#pragma warning disable CS0067 // events the stand-in never raises
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class GoogleCloudMessaging
	{
		public static void checkForNotifications()
		{
		}

		public static void register(string gcmSenderId)
		{
			GoogleCloudMessagingManager.RaiseRegistrationFailed("SERVICE_NOT_AVAILABLE");
		}
	}

	public static class GoogleCloudMessagingManager
	{
		public static event Action<string> registrationSucceededEvent;
		public static event Action<string> registrationFailedEvent;
		public static event Action<Dictionary<string, object>> notificationReceivedEvent;

		internal static void RaiseRegistrationFailed(string error)
		{
			if (registrationFailedEvent != null)
				registrationFailedEvent(error);
		}

		// Only a test's own call completes a registration.
		public static void RaiseRegistrationSucceeded(string registrationId)
		{
			if (registrationSucceededEvent != null)
				registrationSucceededEvent(registrationId);
		}

		// Only a test's own call delivers a notification.
		public static void RaiseNotificationReceived(Dictionary<string, object> payload)
		{
			if (notificationReceivedEvent != null)
				notificationReceivedEvent(payload);
		}
	}
}
