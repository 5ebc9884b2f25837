// Stand-in for Prime31's Flurry analytics plug-in for Android: the session and each event with its
// parameters are kept and logged. Nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();
	public static int Sessions { get; private set; }

	public static void onStartSession(string apiKey, bool initializeInAppMarketing, bool enableTestAds)
	{
		Sessions++;
		Debug.Log("[Flurry] session started");
	}

	public static void logEvent(string eventName) { logEvent(eventName, new Dictionary<string, string>()); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters));
		List<string> shown = new List<string>();
		foreach (KeyValuePair<string, string> p in parameters) { shown.Add(p.Key + "=" + p.Value); }
		Debug.Log("[Flurry] " + eventName + " " + string.Join(", ", shown));
	}
}
