// Stand-in for Prime31's Facebook plug-in for Android: sign-in and the publish permission succeed and
// raise their events; a post is kept, logged and handed to the completion handler. No network is used.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class P31Error
	{
	}

	public static class Utils
	{
		public static void logObject(object obj) { Debug.Log("[Facebook] result: " + obj); }
	}

	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		public readonly List<string> Posts = new List<string>();

		public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
		{
			Posts.Add(message);
			Debug.Log("[Facebook] post: " + message + " (" + linkName + ")");
			if (completionHandler != null) { completionHandler(null, message); }
		}
	}
}

public enum FacebookSessionDefaultAudience { Everyone }

public static class FacebookAndroid
{
	private static bool b_sessionValid;

	public static void init(bool printDebug) { }

	public static bool isSessionValid() { return b_sessionValid; }

	/// <summary>
	/// Here the session opens at once and sessionOpenedEvent is raised inside this call, before it
	/// returns, with no sign-in dialog; the Prime31 plug-in shows Facebook's sign-in and raises the
	/// event later, from the native side.
	/// </summary>
	public static void loginWithReadPermissions(string[] permissions)
	{
		b_sessionValid = true;
		Debug.Log("[Facebook] signed in with " + string.Join(", ", permissions));
		FacebookManager.RaiseSessionOpened();
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		Debug.Log("[Facebook] granted " + string.Join(", ", permissions) + " for " + defaultAudience);
		FacebookManager.RaiseReauthorizationSucceeded();
	}
}

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<Prime31.P31Error> loginFailedEvent;
	public static event Action<Prime31.P31Error> reauthorizationFailedEvent;
	public static event Action reauthorizationSucceededEvent;

	internal static void RaiseSessionOpened() { if (sessionOpenedEvent != null) { sessionOpenedEvent(); } }
	internal static void RaiseReauthorizationSucceeded() { if (reauthorizationSucceededEvent != null) { reauthorizationSucceededEvent(); } }
}
