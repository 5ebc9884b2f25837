/*
 * Checks game rules by calling the game's singletons directly and stepping the Host: number
 * grouping, the boss's size and health phases, review prompts, ad rotation, powerups, damage and
 * healing, obstacle heights, the counting score, achievements, the GetReady swipe and the level
 * camera size. Shown reads a number back from a grouped label, and Count counts the live objects
 * of one component type.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// Removes BigNumber's group dots before parsing, so "1.234" reads as 1234.
	/// </summary>
	private static int Shown(string label) { return int.Parse(Play.Text(label).Replace(".", string.Empty)); }

	private static int Count<T>(System.Predicate<T> alive) where T : Component
	{
		int n = 0;
		foreach (GameObject go in Engine.Objects)
		{
			T c = go.GetComponent<T>();
			// Only the first T on each object is tested, and only on objects active in the
			// hierarchy; the null test goes through Object's operator, so a destroyed component is
			// skipped too.
			if (c != null && go.activeInHierarchy && alive(c)) { n++; }
		}
		return n;
	}

	[Fact]
	public void BigNumbersAreGroupedInThreesFromTheRight()
	{
		Assert.Equal("0", Global.BigNumber(0));
		Assert.Equal("999", Global.BigNumber(999));
		Assert.Equal("1.000", Global.BigNumber(1000));
		Assert.Equal("123.456", Global.BigNumber(123456));
		Assert.Equal("1.234.567", Global.BigNumber(1234567));
		// 999.6 rounds up to 1000 before grouping.
		Assert.Equal("1.000", Global.BigNumber(999.6f));
	}

	[Fact]
	public void TheBossGrowsWithItsLevelAndItsPhasesFollowItsHealth()
	{
		Host host = Play.Run();
		Boss boss = Boss.Instance;
		// A hit while the boss is Idle leaves it Idle.
		boss.BossHit(1f);
		Assert.Equal(BossState.Idle, boss.CurrentState);

		boss.CurrentState = BossState.MoveToScreen;
		Assert.Equal(1, boss.BossLevel);
		Assert.Equal(0.5f, boss.tr_resize.localScale.x, 0.001f);
		Assert.Equal(-0.825f, boss.tr_healthBarParent.localPosition.y, 0.001f);
		Assert.Equal(25f, boss.BossEggDamage);

		// Level 1 health is 11: 3 damage leaves 8/11 and phase 1, 6 more leave 2 and phase 4, and
		// the last 2 bring the death scene with every phase hidden.
		boss.BossHit(3f);
		Assert.True(boss.go_phases[1].activeSelf);
		Assert.Equal(8f / 11f, boss.o_healthBar.value, 0.001f);
		boss.BossHit(6f);
		Assert.True(boss.go_phases[4].activeSelf);
		Assert.False(boss.go_phases[1].activeSelf);

		int score = ScoreHandler.Instance.Score;
		boss.BossHit(2f);
		Assert.Equal(BossState.DeathSceen, boss.CurrentState);
		Assert.All(boss.go_phases, phase => Assert.False(phase.activeSelf));
		// Between them, the killing hit and the hit after it add exactly 10000 points.
		boss.BossHit(1f);
		Assert.Equal(score + 10000, ScoreHandler.Instance.Score);

		// the next appearance has its own level's health: 10 + 2
		boss.CurrentState = BossState.MoveToScreen;
		boss.BossHit(11.5f);
		Assert.Equal(BossState.MoveToScreen, boss.CurrentState);
		boss.BossHit(0.5f);
		Assert.Equal(BossState.DeathSceen, boss.CurrentState);

		// Setting the level rescales at once; Reset takes the boss back to level 0 and scale 0.4.
		boss.BossLevel = 12;
		Assert.Equal(1.4f, boss.tr_resize.localScale.x, 0.001f);
		boss.Reset();
		Assert.Equal(0, boss.BossLevel);
		Assert.Equal(0.4f, boss.tr_resize.localScale.x, 0.001f);
	}

	[Fact]
	public void TheReviewCountsGoodGamesPerVersion()
	{
		Host host = Play.Start();
		// A rating saved for an older version is not carried over: the loader restarts RateCount,
		// and version 1.0 starts at 0.
		PlayerPrefs.SetInt("VersionRated_0.9", 1);
		PlayerPrefs.SetInt("RateCount", 3);
		host.Do("send Loader BtnContinue", "wait 0.5");
		Assert.Equal(0, PlayerPrefs.GetInt("RateCount"));
		Assert.Equal(0, PlayerPrefs.GetInt("VersionRated_1.0"));

		AppReviewHandler review = AppReviewHandler.Instance;
		int asked = EtceteraAndroid.ReviewsAsked;
		// Seven clones do not make a game count toward a review; with the eighth, four calls raise
		// RateCount to 4, and the fifth asks once and resets it.
		for (int i = 0; i < 7; i++) { GameMenu.Instance.CloneHit(); }
		review.ShowReviewDialog();
		Assert.Equal(0, PlayerPrefs.GetInt("RateCount"));

		GameMenu.Instance.CloneHit();
		for (int i = 0; i < 4; i++) { review.ShowReviewDialog(); }
		Assert.Equal(4, PlayerPrefs.GetInt("RateCount"));
		review.ShowReviewDialog();
		Assert.Equal(asked + 1, EtceteraAndroid.ReviewsAsked);
		Assert.Equal(0, PlayerPrefs.GetInt("RateCount"));

		// Remind-me-later leaves the version unrated; don't-ask-again marks it 2, after which
		// calls neither count nor ask.
		host.Do("call EtceteraAndroidManager askForReviewRemindMeLater");
		Assert.Equal(0, PlayerPrefs.GetInt("VersionRated_1.0"));
		host.Do("call EtceteraAndroidManager askForReviewDontAskAgain");
		Assert.Equal(2, PlayerPrefs.GetInt("VersionRated_1.0"));
		for (int i = 0; i < 5; i++) { review.ShowReviewDialog(); }
		Assert.Equal(asked + 1, EtceteraAndroid.ReviewsAsked);
		Assert.Equal(0, PlayerPrefs.GetInt("RateCount"));
	}

	[Fact]
	public void EveryThirdInterstitialShowsChartboostElseAdMob()
	{
		Play.Menu();
		InterstitialHandler ads = InterstitialHandler.Instance;
		// Empties both ad caches first so the three-call cycle starts from a known state.
		if (Chartboost.hasCachedInterstitial("default")) { Chartboost.showInterstitial("default"); }
		AdMobAndroid.displayInterstital();

		// On every third call the handler shows Chartboost if it has an ad cached, else AdMob,
		// else nothing; the calls in between return false, and here the second call leaves
		// Chartboost cached.
		Assert.False(ads.ShowInterstitial());
		Assert.False(Chartboost.hasCachedInterstitial("default"));
		Assert.False(ads.ShowInterstitial());
		Assert.True(Chartboost.hasCachedInterstitial("default"));
		Assert.True(AdMobAndroid.isInterstitalReady());
		Assert.True(ads.ShowInterstitial());
		Assert.True(AdMobAndroid.isInterstitalReady());

		Assert.False(ads.ShowInterstitial());
		Assert.False(ads.ShowInterstitial());
		Chartboost.showInterstitial("default");
		Assert.True(ads.ShowInterstitial());
		Assert.False(AdMobAndroid.isInterstitalReady());

		Assert.False(ads.ShowInterstitial());
		Assert.False(ads.ShowInterstitial());
		Chartboost.showInterstitial("default");
		AdMobAndroid.displayInterstital();
		Assert.False(ads.ShowInterstitial());
	}

	[Fact]
	public void PowerupsComeFromABagOfFiveAndTheShieldRunsOut()
	{
		Host host = Play.Run();
		PowerupHandler powerups = PowerupHandler.Instance;
		for (int bag = 0; bag < 2; bag++)
		{
			HashSet<PowerupType> types = new HashSet<PowerupType>();
			// Five draws give five different types, in each of two bags.
			for (int i = 0; i < 5; i++) { types.Add(powerups.GetPowerupType()); }
			Assert.Equal(5, types.Count);
		}

		host.Do("touch 600 360");
		powerups.PowerupCollected(PowerupType.Shield);
		Assert.True(powerups.IsShield);
		Assert.NotNull(Play.Find("ShieldBar"));
		// At 0.5 after 2.5 seconds, the shield lasts 5 seconds; a paused second does not drain it,
		// and collecting it again at half restarts the full 5 seconds, so it still holds at 4.9
		// and is gone by 5.1.
		host.Do("wait 2.5");
		Assert.Equal(0.5f, powerups.o_shieldBar.value, 0.02f);
		host.Do("send GameMenu BtnPauseGame", "wait 1", "send GameMenu BtnResumeGame");
		Assert.Equal(0.5f, powerups.o_shieldBar.value, 0.02f);
		powerups.PowerupCollected(PowerupType.Shield);
		host.Do("wait 4.9");
		Assert.True(powerups.IsShield);
		host.Do("wait 0.2");
		Assert.False(powerups.IsShield);
		Assert.Null(Play.Find("ShieldBar"));

		// Starting a new game drops a running shield.
		powerups.PowerupCollected(PowerupType.Shield);
		host.Do("send GameMenu BtnPlay");
		Assert.False(powerups.IsShield);
	}

	[Fact]
	public void ClonePowerupsDoubleOrKillEveryCloneAndEgg()
	{
		Host host = Play.Run();
		host.Do("touch 600 360");
		host.Until(() => Count<EggBomb>(e => true) > 0, 10f);
		PowerupHandler powerups = PowerupHandler.Instance;
		int clones = Count<ClonedClone>(c => c.go_live.activeSelf), eggs = Count<EggBomb>(e => true);

		// Each cloner doubles what is alive; the killer then scores 250 a clone and 50 an egg, and
		// the eggs are gone after one short step.
		powerups.PowerupCollected(PowerupType.CloneCloner);
		Assert.Equal(2 * clones, Count<ClonedClone>(c => c.go_live.activeSelf));
		powerups.PowerupCollected(PowerupType.EggCloner);
		Assert.Equal(2 * eggs, Count<EggBomb>(e => true));

		int score = ScoreHandler.Instance.Score;
		powerups.PowerupCollected(PowerupType.CloneKiller);
		Assert.Equal(score + 2 * clones * 250 + 2 * eggs * 50, ScoreHandler.Instance.Score);
		Assert.Equal(0, Count<ClonedClone>(c => c.go_live.activeSelf));
		host.Do("wait 0.02");
		Assert.Equal(0, Count<EggBomb>(e => true));

		// falling dead clones are not copied back to life, to be scored again
		powerups.PowerupCollected(PowerupType.CloneCloner);
		host.Do("wait 0.5");
		score = ScoreHandler.Instance.Score;
		powerups.PowerupCollected(PowerupType.CloneKiller);
		Assert.Equal(score, ScoreHandler.Instance.Score);
	}

	[Fact]
	public void DamageShieldHealingAndDeathOfTheDiver()
	{
		Host host = Play.Run();
		host.Do("touch 600 360");
		Game game = Game.Instance;
		UIProgressBar health = game.o_healthBar;
		tk2dSprite sprite = game.go_baseSprite.GetComponent<tk2dSprite>();
		GameObject clone = Play.Children(game.tr_obstacleParent)[0].GetComponent<Obstacle>().go_clonedClonePrefab;
		GameObject egg = clone.GetComponent<ClonedClone>().go_eggBombPrefab;
		Vector3 diver = Play.Find("Diver").transform.position;

		// A clone placed on the diver takes 0.25 health and turns the sprite red, white again 0.4
		// seconds later; each egg, the clone's or the boss's, takes 0.2.
		UnityEngine.Object.Instantiate(clone, diver, Quaternion.identity);
		host.Do("wait 0.02");
		Assert.Equal(0.75f, health.value, 0.001f);
		Assert.Equal(new Color(1f, 0f, 0f, 1f), sprite.color);
		host.Do("wait 0.4");
		Assert.Equal(Color.white, sprite.color);

		UnityEngine.Object.Instantiate(egg, diver, Quaternion.identity);
		host.Do("wait 0.02");
		Assert.Equal(0.55f, health.value, 0.001f);
		UnityEngine.Object.Instantiate(Boss.Instance.go_eggBombPrefab, diver, Quaternion.identity);
		host.Do("wait 0.02");
		Assert.Equal(0.35f, health.value, 0.001f);

		// A healthbox adds 0.25, taking 0.35 to 0.6, and health is capped at 1.
		game.HealthboxCollected();
		Assert.Equal(0.6f, health.value, 0.001f);
		game.HealthboxCollected();
		game.HealthboxCollected();
		Assert.Equal(1f, health.value, 0.001f);

		// With the shield up, an egg takes nothing.
		PowerupHandler.Instance.IsShield = true;
		UnityEngine.Object.Instantiate(egg, diver, Quaternion.identity);
		host.Do("wait 0.02");
		Assert.Equal(1f, health.value, 0.001f);
		PowerupHandler.Instance.IsShield = false;

		// From full health each clone hit takes 0.25, so the fourth is the one that kills.
		for (int i = 0; i < 3; i++) { game.HitByClonedClone(); }
		Assert.False(game.DiverCollided);
		game.HitByClonedClone();
		Assert.True(game.DiverCollided);
	}

	[Fact]
	public void ObstacleHeightsNeverRepeatOneAfterAnother()
	{
		Play.Run();
		List<float> heights = new List<float> { -1f, -0.5f, 0f, 0.5f, 1f, 1.5f, 1.75f };
		float last = float.NaN;
		// 60 draws, each one of the seven heights and never the same as the one before.
		for (int i = 0; i < 60; i++)
		{
			float height = Game.Instance.GetObstacleHeight();
			Assert.Contains(height, heights);
			Assert.NotEqual(last, height);
			last = height;
		}
	}

	[Fact]
	public void CountingNumberCountsUpFromTheLastTarget()
	{
		Host host = Play.Run();
		CountingNumber counter = Play.Find("Score").GetComponent<CountingNumber>();
		// A count of 1000 takes between 0.1 and 0.6 seconds to reach its target.
		counter.AddValue(1000);
		host.Do("wait 0.1");
		Assert.InRange(Shown("Score"), 1, 999);
		host.Do("wait 0.5");
		Assert.Equal("1.000", Play.Text("Score"));

		// The third add counts on from the last target, 2000, not from the number then shown.
		counter.AddValue(1000);
		host.Do("wait 0.2");
		counter.AddValue(1000);
		host.Do("wait 0.05");
		Assert.InRange(Shown("Score"), 2000, 2999);
		host.Do("wait 0.5");
		Assert.Equal("3.000", Play.Text("Score"));

		counter.ResetValue();
		Assert.Equal("0", Play.Text("Score"));
	}

	[Fact]
	public void AchievementsUnlockAtTheirThresholds()
	{
		Host host = Play.Menu();
		// 50 clones and 99999 points earn achievement 2 but not 3 or 5; 100 clones and 1000000
		// points earn all five.
		Play.EndRun(host, 50, 99999);
		Assert.True(PlayerPrefs.HasKey("Achievement02_earned"));
		Assert.False(PlayerPrefs.HasKey("Achievement03_earned"));
		Assert.False(PlayerPrefs.HasKey("Achievement05_earned"));

		Play.EndRun(host, 100, 1000000);
		for (int id = 1; id <= 5; id++) { Assert.True(PlayerPrefs.HasKey("Achievement0" + id + "_earned")); }
		Assert.All(Play.Find("03 GameOver").GetComponent<GameOverPanel>().o_achievementIcons, icon => Assert.Equal(Color.white, icon.color));
	}

	[Fact]
	public void TheGetReadySwipeScalesWithTheScreenWidth()
	{
		Host host = Play.Menu();
		// The first 40-pixel swipe is released and does not count; from the touch at 640, 62
		// pixels keep GetReady and 63 start the game.
		host.Do("send GameMenu BtnPlay", "touch 600 360", "move 640 360", "release", "touch 640 360", "move 680 360", "move 702 360");
		Assert.Equal(GameMenuState.GetReady, Play.State);
		host.Do("move 703 360");
		Assert.Equal(GameMenuState.InGame, Play.State);

		host = Play.Start();
		// At width 2048 the step moves to 99 failing and 100 passing, the same share of the width
		// as 62.5 pixels at 1280.
		Screen.width = 2048;
		host.Do("send Loader BtnContinue", "wait 0.5", "send GameMenu BtnPlay", "touch 600 360", "move 699 360");
		Assert.Equal(GameMenuState.GetReady, Play.State);
		host.Do("move 700 360");
		Assert.Equal(GameMenuState.InGame, Play.State);
	}

	[Theory]
	[InlineData(800, 580, 7.62f, 7.252222f)]
	[InlineData(580, 800, 7.62f, 7.252222f)]
	[InlineData(1000, 650, 6.85f, 6.272995f)]
	[InlineData(1000, 649, 5.77f, 5.439259f)]
	public void TheLevelCameraSizeFollowsTheScreenRatio(int width, int height, float size, float top)
	{
		// Swapped sides give the same size, so orientation does not matter; 1000x650 and 1000x649,
		// ratios about 1.538 and 1.541, fall on either side of a step from 6.85 to 5.77.
		Host host = Play.Start();
		Screen.width = width;
		Screen.height = height;
		host.Do("send Loader BtnContinue", "wait 0.5");
		Assert.Equal(size, GameMenu.Instance.cam_level.orthographicSize);
		Assert.Equal(top, GameMenu.Instance.tr_topCollider.localPosition.y);
	}
}
