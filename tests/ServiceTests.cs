/*
 * Checks the menu's connections to purchases, sign-in, sharing, ads, analytics and review prompts.
 * Each test drives the menu through a `Host`, then inspects counters and lists kept on the service
 * classes and values stored in `PlayerPrefs`. `Play.EndRun` and `Play.StartRun` are used to reach
 * a given number of finished games or a death that needs a rescue. Tests read how much a list or
 * counter grew from a snapshot taken before the action, so they do not depend on totals left by
 * earlier tests.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	[Fact]
	public void AnUnpaidPurchaseSaysSoAndOkGoesBackOrEndsTheRun()
	{
		Host host = Play.Menu();
		// Without payment the purchase ends on a store message and the starting 3 rescues stay.
		// Sending `RescueIAP` from outside is refused and changes nothing.
		host.Do("send GameMenu BtnMainMenuBuy", "send GameMenu BtnBuyProduct03");
		Assert.Equal(GameMenuState.StoreMessage, Play.State);
		Assert.Equal("The purchase was not completed.", Play.Text("StoreMessage"));
		Assert.Equal(3, RescueHandler.Instance.RescueAmount);
		Assert.Contains("no button sends to RescueHandler", host.Output("send RescueHandler RescueIAP 6"));
		Assert.Equal(3, RescueHandler.Instance.RescueAmount);
		host.Do("send GameMenu BtnStoreMessageOk");
		Assert.Equal(GameMenuState.BuyRescue, Play.State);

		// With no rescues left and a failed purchase, Ok ends the run instead of returning to the
		// menu.
		for (int i = 0; i < 3; i++) { RescueHandler.Instance.UseRescue(); }
		Play.StartRun(host);
		host.Until(() => Play.State == GameMenuState.BuyRescue, 8f);
		host.Do("send GameMenu BtnBuyProduct06", "send GameMenu BtnStoreMessageOk");
		Assert.Equal(0, RescueHandler.Instance.RescueAmount);
		Assert.Equal(GameMenuState.GameOver, Play.State);
	}

	[Fact]
	public void APaidPurchaseAddsRescuesLogsTheGamesAndUsesARescueInGame()
	{
		// The static payment switch is reset in `finally` so later tests see unpaid purchases
		// again.
		GoogleIAB.paysForTests = true;
		try
		{
			Host host = Play.Menu();
			Play.EndRun(host, 0);
			for (int i = 0; i < 3; i++) { RescueHandler.Instance.UseRescue(); }
			Play.StartRun(host);
			host.Until(() => Play.State == GameMenuState.BuyRescue, 8f);

			host.Do("send GameMenu BtnBuyProduct02");
			Assert.Equal(GameMenuState.StoreMessage, Play.State);
			Assert.True(StoreHandler_Google.Instance.SuccessfulBuy);
			// Product 2 adds 30 rescues to 0. The games-before-purchase count, 1 from the earlier
			// `EndRun`, is logged and then reset. Ok then spends one rescue on the pending death,
			// leaving 29.
			Assert.Equal(30, RescueHandler.Instance.RescueAmount);
			Assert.Equal(30, PlayerPrefs.GetInt("ShieldLvl2"));
			Assert.Equal("1", FlurryAndroid.Events.FindLast(e => e.Key == "GamesPlayedBeforePurchase").Value["Games"]);
			Assert.Equal(0, PlayerPrefs.GetInt("GamesBeforePurchase"));

			host.Do("send GameMenu BtnStoreMessageOk");
			Assert.Equal(GameMenuState.InGame, Play.State);
			Assert.Equal(29, RescueHandler.Instance.RescueAmount);
			Assert.Equal(29, PlayerPrefs.GetInt("ShieldLvl2"));
		}
		finally { GoogleIAB.paysForTests = false; }
	}

	[Fact]
	public void TheLeaderboardButtonSignsInThenShowsTheLeaderboards()
	{
		Host host = Play.Menu();
		// The first press only signs in; the leaderboards are shown by the second press.
		string log = host.Output("send GameMenu BtnGameCenter");
		Assert.True(GPGHandler.Instance.b_authenticated);
		Assert.DoesNotContain("leaderboards", log);
		Assert.Contains("[Play Games] leaderboards", host.Output("send GameMenu BtnGameCenter"));
	}

	[Fact]
	public void SharingPostsTheCloneCountAndOfflineSaysNoInternet()
	{
		Host host = Play.Menu();
		Play.EndRun(host, 3);

		host.Do("send GameMenu BtnFacebookShare", "wait 0.6");
		Assert.Contains("I have destroyed 3 clone birds", Prime31.Facebook.instance.Posts[Prime31.Facebook.instance.Posts.Count - 1]);
		Assert.Equal("Post successful!", EtceteraAndroid.Alerts[EtceteraAndroid.Alerts.Count - 1]);

		host.Do("send GameMenu BtnTweet", "wait 0.6");
		Assert.Contains("I've destroyed 3 clone birds", TwitterAndroid.Tweets[TwitterAndroid.Tweets.Count - 1]);
		Assert.Equal("Tweet sent!", EtceteraAndroid.Alerts[EtceteraAndroid.Alerts.Count - 1]);

		host.Do("send GameMenu BtnWriteMail", "wait 1.1");
		string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Texts", "MailAndroid.txt"));
		Assert.Equal(text, EtceteraAndroid.Mails[EtceteraAndroid.Mails.Count - 1]);
		Assert.Equal("Mail sent!", EtceteraAndroid.Alerts[EtceteraAndroid.Alerts.Count - 1]);

		int posts = Prime31.Facebook.instance.Posts.Count, tweets = TwitterAndroid.Tweets.Count, mails = EtceteraAndroid.Mails.Count;
		int alerts = EtceteraAndroid.Alerts.Count;
		// Offline, each of the three share buttons only raises a "No internet!" alert, and no
		// post, tweet or mail is recorded.
		host.Do("offline", "send GameMenu BtnFacebookShare", "send GameMenu BtnTweet", "send GameMenu BtnWriteMail", "wait 1.1");
		Assert.Equal(new[] { "No internet!", "No internet!", "No internet!" }, EtceteraAndroid.Alerts.GetRange(alerts, EtceteraAndroid.Alerts.Count - alerts));
		Assert.Equal(posts, Prime31.Facebook.instance.Posts.Count);
		Assert.Equal(tweets, TwitterAndroid.Tweets.Count);
		Assert.Equal(mails, EtceteraAndroid.Mails.Count);
	}

	[Fact]
	public void TheBannerLeavesForMoreAndEveryThirdGetReadyShowsAnInterstitial()
	{
		Host host = Play.Menu();
		Assert.True(AdMobAndroid.BannerShown);
		host.Do("send GameMenu BtnMore");
		Assert.False(AdMobAndroid.BannerShown);
		host.Do("send GameMenu BtnBacktoMain");
		Assert.True(AdMobAndroid.BannerShown);

		int shown = Chartboost.InterstitialsShown;
		// Two GetReady screens show no interstitial but keep one cached. The third shows it and
		// empties the cache.
		host.Do("send GameMenu BtnPlay", "send GameMenu BtnQuitGame", "send GameMenu BtnPlay", "send GameMenu BtnQuitGame");
		Assert.True(Chartboost.hasCachedInterstitial("default"));
		Assert.Equal(shown, Chartboost.InterstitialsShown);
		host.Do("send GameMenu BtnPlay");
		Assert.Equal(shown + 1, Chartboost.InterstitialsShown);
		Assert.False(Chartboost.hasCachedInterstitial("default"));
	}

	[Fact]
	public void NoAdsKeepsEveryAdAwayAndEmptiesTheRemoveAdsText()
	{
		// The banner is cleared before start so the assert sees what this startup does. `NoAds` is
		// set before Continue, which is when the menu reads it.
		AdMobAndroid.destroyBanner();
		Host host = Play.Start();
		PlayerPrefs.SetInt("NoAds", 1);
		host.Do("send Loader BtnContinue", "wait 0.5");
		Assert.False(AdMobAndroid.BannerShown);
		Assert.Equal(string.Empty, Play.Text("RemoveAdsText"));

		int shown = Chartboost.InterstitialsShown + AdMobAndroid.InterstitialsShown;
		for (int i = 0; i < 3; i++) { host.Do("send GameMenu BtnPlay", "send GameMenu BtnQuitGame"); }
		Assert.Equal(shown, Chartboost.InterstitialsShown + AdMobAndroid.InterstitialsShown);
	}

	[Fact]
	public void FlurryGetsTheSessionEachGameAndTheGamesInSession()
	{
		// Opening the menu counts one analytics session. Closing the host logs the games played in
		// it (2) as the last event and stores the same count in `GamesBeforePurchase`.
		int sessions = FlurryAndroid.Sessions;
		Host host = Play.Menu();
		Assert.Equal(sessions + 1, FlurryAndroid.Sessions);
		Play.EndRun(host, 2);
		Play.EndRun(host, 0);
		Assert.Equal("0", FlurryAndroid.Events.FindLast(e => e.Key == "PointsInGame").Value["Points"]);

		host.Close();
		Assert.Equal("GamesInSession", FlurryAndroid.Events[FlurryAndroid.Events.Count - 1].Key);
		Assert.Equal("2", FlurryAndroid.Events[FlurryAndroid.Events.Count - 1].Value["Games"]);
		Assert.Equal(2, PlayerPrefs.GetInt("GamesBeforePurchase"));
	}

	[Fact]
	public void AfterFiveGoodGamesTheReviewDialogOpensAndOpeningTheMarketRewards()
	{
		Host host = Play.Menu();
		int asked = EtceteraAndroid.ReviewsAsked;
		// Four games with 8 clones do not prompt; the fifth asks for a review. Opening the market
		// marks the version as rated, gives 3 rescues, and stops further prompts.
		for (int i = 0; i < 4; i++) { Play.EndRun(host, 8); }
		Assert.Equal(asked, EtceteraAndroid.ReviewsAsked);
		Play.EndRun(host, 8);
		Assert.Equal(asked + 1, EtceteraAndroid.ReviewsAsked);

		int rescues = RescueHandler.Instance.RescueAmount;
		host.Do("call EtceteraAndroidManager askForReviewWillOpenMarket");
		Assert.Equal(1, PlayerPrefs.GetInt("VersionRated_1.0"));
		Assert.Equal(rescues + 3, RescueHandler.Instance.RescueAmount);
		for (int i = 0; i < 5; i++) { Play.EndRun(host, 8); }
		Assert.Equal(asked + 1, EtceteraAndroid.ReviewsAsked);
	}

	[Fact]
	public void TheMorePanelOpensStoreAddressesAndItsChestCanBeCollected()
	{
		Host host = Play.Menu();
		host.Do("send GameMenu BtnMore");
		Assert.Equal(GameMenuState.More, Play.State);
		string log = host.Output("send GameMenu BtnAdDM", "send GameMenu BtnAdTreasure");
		Assert.Contains("[Application] open http://www.amazon.com/", log);
		Assert.Contains("[Application] open https://play.google.com/", log);

		Transform helper = Play.Find("ChestHelper").transform;
		host.Do("wait 0.3");
		// The chest helper rises within 0.3 s. Collecting it removes the helper and plays the
		// pickup particles.
		Assert.True(helper.localPosition.y > 0f);
		host.Do("send TreasureChest Collected", "wait 0.1");
		Assert.Null(Play.Find("ChestHelper"));
		Assert.True(Play.Find("ChestPickup(Clone)").GetComponent<ParticleSystem>().IsAlive());

		host.Do("send GameMenu BtnBacktoMain");
		Assert.Equal(GameMenuState.Main, Play.State);
	}
}
