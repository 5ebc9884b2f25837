// Stand-in for the Chartboost plug-in: an interstitial is cached on request and shown once; showing
// it is logged. No network is used.
using System.Collections.Generic;
using UnityEngine;

public static class Chartboost
{
	private static readonly HashSet<string> h_cached = new HashSet<string>();

	public static int InterstitialsShown { get; private set; }

	public static void init(string appId, string appSignature, string appIdB, string appSignatureB, bool shouldRequestInterstitialsInFirstSession)
	{
		Debug.Log("[Chartboost] init " + appId);
	}

	public static void cacheInterstitial(string location) { h_cached.Add(location); }

	public static bool hasCachedInterstitial(string location) { return h_cached.Contains(location); }

	public static void showInterstitial(string location)
	{
		if (!h_cached.Remove(location)) { return; }
		InterstitialsShown++;
		Debug.Log("[Chartboost] interstitial shown: " + location);
	}
}
