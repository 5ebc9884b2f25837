/*
 * Drives the game through a Host with command lines such as send, wait, key and touch, then reads
 * the scene through GameObject.Find, which sees only objects active in the hierarchy. It checks
 * the loader's label and scene change, the menu's prices and saved music switch, quitting by
 * Escape, the panel manager's delayed BringIn and the small scene helpers.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void LoaderPulsesTheTapLabelAndContinueLoadsTheGameScene()
	{
		Host host = Play.Start();
		UILabel tap = Play.Find("Tap").GetComponent<UILabel>();
		// Two samples 0.3 game seconds apart must differ, so the label's alpha is changing over
		// time.
		host.Do("wait 0.3");
		float alpha = tap.alpha;
		host.Do("wait 0.3");
		Assert.NotEqual(alpha, tap.alpha);

		// At 0.2 seconds after Continue the label is cleared but the game scene is not there yet;
		// 0.1 seconds more brings GameMenu.
		host.Do("send Loader BtnContinue", "wait 0.2");
		Assert.Equal(string.Empty, tap.text);
		Assert.Null(Play.Find("GameMenu"));
		host.Do("wait 0.1");
		Assert.NotNull(Play.Find("GameMenu"));
		Assert.Equal(PublisherType.GooglePlay, Global.en_publisher);
	}

	[Fact]
	public void MainMenuShowsPricesAndRemembersTheMusicSwitch()
	{
		Host host = Play.Menu();
		Assert.Equal(GameMenuState.Main, Play.State);
		Assert.NotNull(Play.Find("00 Main"));
		Assert.All(GameMenu.Instance.o_prices, price => Assert.Equal("NA", price.text));
		Assert.True(Play.Find("Music").audio.isPlaying);

		host.Do("send GameMenu BtnMusicOff");
		Assert.Null(Play.Find("Music"));
		Assert.NotNull(Play.Find("MusicOff"));

		// A new Host made without Play.Start keeps the saved PlayerPrefs, so the music-off choice
		// must survive the restart.
		host = new Host();
		host.Do("send Loader BtnContinue", "wait 0.5");
		Assert.Null(Play.Find("Music"));
		Assert.Null(Play.Find("MusicOn"));

		host.Do("send GameMenu BtnMusicOn");
		Assert.True(Play.Find("Music").audio.isPlaying);
		Assert.Equal("on", PlayerPrefs.GetString("Music"));
	}

	[Fact]
	public void EscapeQuitsOnlyFromTheMainMenu()
	{
		Host host = Play.Menu();
		host.Do("send GameMenu BtnPlay", "key Escape");
		Assert.False(Engine.QuitRequested);

		host.Do("send GameMenu BtnQuitGame");
		Assert.False(host.Run("key Escape"));
	}

	[Fact]
	public void PanelsShowOneAtATimeAndBringInWaitsForTheDismiss()
	{
		Host host = Play.Menu();
		UIPanelManager panels = GameMenu.Instance.o_panelManager;

		panels.BringInImmediate(6);
		Assert.Null(Play.Find("00 Main"));
		Assert.NotNull(Play.Find("06 BuyRescue"));

		// The animated BringIn hides the shown panel at once and shows the new one only between
		// 0.4 and 0.6 seconds later.
		host.Do("send UIPanelManager BringIn 10");
		Assert.Null(Play.Find("06 BuyRescue"));
		host.Do("wait 0.4");
		Assert.Null(Play.Find("10 More"));
		host.Do("wait 0.2");
		Assert.NotNull(Play.Find("10 More"));

		// After Dismiss, bringing the same panel in again takes the same delay.
		host.Do("send UIPanelManager Dismiss");
		Assert.Null(Play.Find("10 More"));
		host.Do("send UIPanelManager BringIn 10", "wait 0.6");
		Assert.NotNull(Play.Find("10 More"));

		panels.DismissImmediate();
		panels.BringInImmediate(10);
		Assert.NotNull(Play.Find("10 More"));
		panels.DismissImmediate();
		Assert.Null(Play.Find("10 More"));
	}

	[Fact]
	public void SceneHelpersMoveFadeDropAndClean()
	{
		Play.Start();
		PlayerPrefs.SetInt("BestScore", 7);
		// The --reset argument clears the saved value within the first frame.
		Host host = new Host("--reset");
		host.Do("wait 0.1");
		Assert.False(PlayerPrefs.HasKey("BestScore"));
		host.Do("send Loader BtnContinue", "wait 0.5");
		Assert.Equal("60.0", Play.Text("FPS"));

		// placed or dropped by platform and publisher
		Assert.Null(Play.Find("EditorHint"));
		// With isEditor false and the Google Play publisher, the Amazon badge is absent;
		// BackButton is moved into place and its placing component is then removed.
		Assert.Null(Play.Find("AmazonBadge"));
		Assert.Equal(new Vector3(-4f, -3f, 0f), Play.Find("BackButton").transform.localPosition);
		Assert.Null(Play.Find("BackButton").GetComponent<PlatformDependentPosition>());
		Assert.Equal(new Vector3(4f, -3f, 0f), Play.Find("StoreBadge").transform.localPosition);

		// Mover bobs and rocks, CloudMover drifts and wraps
		Transform title = Play.Find("Title").transform;
		Transform cloud = Play.Find("Cloud").transform;
		float cloudX = cloud.localPosition.x;
		host.Do("wait 0.3");
		Assert.NotEqual(3f, title.localPosition.y);
		Assert.NotEqual(0f, title.eulerAngles.z);
		Assert.True(cloud.localPosition.x > cloudX);
		// 46 seconds of drift carry the cloud past its wrap point, so it ends left of where it
		// began.
		host.Do("wait 46");
		Assert.True(cloud.localPosition.x < cloudX);

		// RandomSoundPlayer waits while the game is paused, as it is on the main menu
		AudioSource ambience = Play.Find("Ambience").audio;
		Assert.Null(ambience.clip);

		// FlashAlphaGUI fades the shield label in and hides it; AutoDestruct removes played particles
		host.Do("send GameMenu BtnPlay", "touch 600 360", "move 700 360");
		UILabel shield = Play.Find("ShieldLevel").GetComponent<UILabel>();
		host.Do("wait 1.5");
		Assert.InRange(shield.alpha, 0.1f, 0.9f);
		host.Do("release");
		// Until steps 0.05 seconds at a time for at most five game seconds, waiting for the diver
		// to collide.
		host.Until(() => Game.Instance.DiverCollided, 5f);
		Assert.NotNull(Play.Find("GroundHitSkull(Clone)"));
		host.Do("wait 1.2");
		Assert.Null(Play.Find("ShieldLevel"));
		Assert.Null(Play.Find("GroundHitSkull(Clone)"));
		Assert.NotNull(ambience.clip);
	}
}
