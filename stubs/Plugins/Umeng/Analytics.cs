// Stand-in for the Umeng analytics SDK (no analytics service): Analytics keeps the app key and channel it was started
// with and the events it is given, and sends nothing.
using System.Collections.Generic;

namespace Umeng
{
	public static class Analytics
	{
		public static string AppKey { get; private set; }
		public static string ChannelId { get; private set; }
		/// <summary>The events given, in order: the event id and its label ("" when none).</summary>
		public static readonly List<KeyValuePair<string, string>> Events = new List<KeyValuePair<string, string>>();

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			AppKey = appKey;
			ChannelId = channelId;
		}

		public static void Event(string eventId) { Event(eventId, ""); }

		public static void Event(string eventId, string label)
		{
			// Only recorded here; the Umeng SDK sends the event to its service.
			lock (Events) Events.Add(new KeyValuePair<string, string>(eventId, label ?? ""));
		}
	}
}
