/// <summary>
/// The game's analytics calls, each handed to the analytics tracker. An event is a category, an
/// action, an optional label and an optional value.
/// </summary>
public static class GAHelper
{
	public static void LogEventST(string category, string action, string label = null, long value = 0)
	{
		AnalyticsTracker.LogEvent(category, action, label, value);
	}

	public static void LogEvent(string category, string action, string label = null, long value = 0)
	{
		AnalyticsTracker.LogEvent(category, action, label, value);
	}

	/// <summary>
	/// A named milestone ("Start Game", "Buy Budget"), sent as an event of its own category.
	/// </summary>
	public static void LogRichEvent(string eventName)
	{
		AnalyticsTracker.LogEvent("Rich Event", eventName, null, 0);
	}

	public static void LogTiming(string category, long interval, string name, string label)
	{
		AnalyticsTracker.LogTiming(category, interval, name, label);
	}
}
