// Stand-in for Prime31's Twitter plug-in for Android: sign-in succeeds and raises its event; a tweet
// is kept and logged. No network is used.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TwitterAndroid
{
	private static bool b_loggedIn;

	public static readonly List<string> Tweets = new List<string>();

	public static void init(string consumerKey, string consumerSecret) { }

	public static bool isLoggedIn() { return b_loggedIn; }

	public static void showLoginDialog()
	{
		b_loggedIn = true;
		Debug.Log("[Twitter] signed in");
		TwitterManager.RaiseLoginSucceeded("player");
	}

	public static void postStatusUpdate(string status)
	{
		Tweets.Add(status);
		Debug.Log("[Twitter] tweet: " + status);
	}
}

public static class TwitterManager
{
	public static event Action<string> loginSucceededEvent;
	public static event Action<string> loginFailedEvent;

	internal static void RaiseLoginSucceeded(string username) { if (loginSucceededEvent != null) { loginSucceededEvent(username); } }
}
