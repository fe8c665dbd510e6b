// Stand-in for the analytics SDK that GAHelper hands events to: records each event in Events and prints it.
using System;
using System.Collections.Generic;

public static class AnalyticsTracker
{
	public static readonly List<string> Events = new List<string>();

	public static void LogEvent(string category, string action, string label, long value)
	{
		Record("event " + category + " | " + action + " | " + label + " | " + value);
	}

	public static void LogTiming(string category, long interval, string name, string label)
	{
		Record("timing " + category + " | " + interval + " | " + name + " | " + label);
	}

	static void Record(string entry)
	{
		Events.Add(entry);
		Console.WriteLine("[analytics] " + entry);
	}
}
