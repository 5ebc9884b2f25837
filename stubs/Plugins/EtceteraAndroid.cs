// Stand-in for Prime31's Etcetera plug-in for Android: alerts, the mail composer and the review
// dialog are logged and kept. The review dialog's three answers are raised through the public static
// methods of EtceteraAndroidManager, which the host can call.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	public static readonly List<string> Alerts = new List<string>();
	public static readonly List<string> Mails = new List<string>();
	public static int ReviewsAsked { get; private set; }

	public static void showAlert(string title, string message, string positiveButton)
	{
		Alerts.Add(title);
		Debug.Log("[Alert] " + title + " - " + message + " [" + positiveButton + "]");
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		Mails.Add(text);
		Debug.Log("[Mail] to '" + toAddress + "', subject '" + subject + "': " + text);
	}

	public static void askForReviewNow(string title, string message, bool isCustomDialog)
	{
		ReviewsAsked++;
		Debug.Log("[Review] " + title + " - " + message);
	}
}

public static class EtceteraAndroidManager
{
	public static event Action askForReviewWillOpenMarketEvent;
	public static event Action askForReviewRemindMeLaterEvent;
	public static event Action askForReviewDontAskAgainEvent;

	public static void askForReviewWillOpenMarket() { if (askForReviewWillOpenMarketEvent != null) { askForReviewWillOpenMarketEvent(); } }
	public static void askForReviewRemindMeLater() { if (askForReviewRemindMeLaterEvent != null) { askForReviewRemindMeLaterEvent(); } }
	public static void askForReviewDontAskAgain() { if (askForReviewDontAskAgainEvent != null) { askForReviewDontAskAgainEvent(); } }
}
