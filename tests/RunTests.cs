/*
 * Drives whole game runs through a `Host` and checks what each run leaves behind. `Play.Menu` or
 * `Play.Run` builds a session. `host.Do` feeds it scripted steps: touches, moves, releases, waits
 * and button sends. Asserts then read the game's singletons, transforms and label texts.
 * `host.Until` advances the session until a condition holds or a time limit passes, so
 * timing-dependent events are awaited rather than guessed. Each test starts its own host; several
 * set static or singleton fields before starting a run, so that setup order matters.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RunTests
{
	[Fact]
	public void PlayShowsGetReadyAndASwipeStartsTheRun()
	{
		Host host = Play.Menu();
		host.Do("send GameMenu BtnPlay");
		Assert.Equal(GameMenuState.GetReady, Play.State);
		Assert.NotNull(Play.Find("05 GetReady"));

		// A touch followed by a move is the swipe that leaves GetReady; the run then starts with
		// empty counters, full health and a first wave of two to five obstacles.
		host.Do("touch 600 360", "move 700 360");
		Assert.Equal(GameMenuState.InGame, Play.State);
		Assert.NotNull(Play.Find("01 InGame"));
		Assert.Equal("0", Play.Text("CloneCount"));
		Assert.Equal("0", Play.Text("Score"));
		Assert.Equal(1f, Play.Find("HealthBar").GetComponent<UIProgressBar>().value);
		Assert.InRange(Play.Children(Game.Instance.tr_obstacleParent).Count, 2, 5);
		Assert.True(PowerupHandler.Instance.IsInvoking("Actor"));
	}

	[Fact]
	public void TapLiftsHoldingSwimsStraightAndReleaseSinks()
	{
		Host host = Play.Run();
		Transform diver = Game.Instance.go_diverParent.transform;
		host.Do("wait 0.5");
		float y = diver.position.y;

		// The first tenth of a second of a fresh touch must raise the diver. After that the held
		// finger keeps its height equal to four decimals across half a second, and releasing lets
		// it drop.
		host.Do("touch 600 360", "wait 0.1");
		Assert.True(diver.position.y > y);
		host.Do("wait 0.3");
		y = diver.position.y;
		host.Do("wait 0.5");
		Assert.Equal(y, diver.position.y, 4);

		host.Do("release", "wait 0.5");
		Assert.True(diver.position.y < y);
	}

	[Fact]
	public void LeftHalfClimbsAndRightHalfDives()
	{
		// In `LeftRight` mode the touch position picks the direction: x 200 (left half) climbs and
		// x 1000 (right half) dives.
		Host host = Play.Run("--control", "LeftRight");
		Transform diver = Game.Instance.go_diverParent.transform;
		float y = diver.position.y;
		host.Do("touch 200 360", "wait 0.5");
		Assert.True(diver.position.y > y);

		y = diver.position.y;
		host.Do("release", "touch 1000 360", "wait 0.5");
		Assert.True(diver.position.y < y);
	}

	[Fact]
	public void AutomaticDiverFollowsTheObstacleHeights()
	{
		Host host = Play.Run("--control", "Automatic");
		Transform diver = Game.Instance.go_diverParent.transform;
		Transform obstacle = Play.Children(Game.Instance.tr_obstacleParent)[0];
		// The automatic diver is checked once the first obstacle has reached its x. It should sit
		// 2.5 units above that obstacle, to one decimal.
		host.Until(() => obstacle.position.x <= diver.position.x, 10f);
		Assert.Equal(obstacle.position.y + 2.5f, diver.position.y, 1);
	}

	[Fact]
	public void SceneryScrollsAndWrapsAndObstaclesGoBackToThePool()
	{
		Host host = Play.Menu();
		host.Do("send GameMenu BtnPlay", "wait 7.5");
		// The expected values trace the scroll at 3 units per second. After 7.5 s, ground 1 sits
		// at 21 - 22.5 = -1.5. Ground 0 is expected at 21 - 1.5 = 19.5, as if it wrapped back to
		// 21 half a second earlier. The two backgrounds move at 0.66 and 0.33 of the ground
		// distance.
		Assert.Equal(21f - 0.5f * 3f, Game.Instance.tr_grounds[0].localPosition.x, 0.05f);
		Assert.Equal(21f - 7.5f * 3f, Game.Instance.tr_grounds[1].localPosition.x, 0.05f);
		Assert.Equal(-7.5f * 3f * 0.66f, Game.Instance.tr_bg01[0].localPosition.x, 0.05f);
		Assert.Equal(-7.5f * 3f * 0.33f, Game.Instance.tr_bg02[0].localPosition.x, 0.05f);

		// holding the finger swims straight, so the diver lives while the first wave passes
		host.Do("touch 600 360", "move 700 360");
		List<Transform> wave = Play.Children(Game.Instance.tr_obstacleParent);
		Vector3 start = wave[0].localPosition;
		host.Do("wait 1");
		Assert.True(wave[0].localPosition.x < start.x);

		// A passed obstacle is recycled rather than destroyed: it is reparented under the idle
		// pool and deactivated. Waiting for the next-to-last one to go inactive proves the whole
		// wave cycled, while newer obstacles keep the active parent filled.
		host.Until(() => wave[0].parent == Game.Instance.tr_obstacleParent_idle, 20f);
		Assert.False(wave[0].gameObject.activeSelf);
		host.Until(() => !wave[wave.Count - 2].gameObject.activeSelf, 40f);
		Assert.True(Play.Children(Game.Instance.tr_obstacleParent).Count > 1);
	}

	[Fact]
	public void TouchingAnObstacleCloneKnocksItOff()
	{
		Host host = Play.Run("--control", "Automatic");
		host.Until(() => GameMenu.Instance.Score == 1, 10f);
		Assert.Equal("1", Play.Text("CloneCount"));
		Assert.Equal(100, ScoreHandler.Instance.Score);
		// The first knock-off is expected to raise the ground speed to 3.2, up from the 3 per
		// second that the scenery test scrolls at.
		Assert.Equal(3.2f, Game.Instance.CurrentGroundSpeed, 0.001f);
		host.Do("wait 0.6");
		// The points label lags the score and only shows 100 after 0.6 s.
		Assert.Equal("100", Play.Text("Score"));
	}

	[Fact]
	public void ObstaclesSpawnFlyingClonesThatFireEggsAndASwipeKillsOne()
	{
		Host host = Play.Run();
		host.Do("touch 600 360");
		host.Until(() => Play.Find("ClonedClone") != null, 8f);
		host.Do("wait 2");
		Assert.NotNull(Play.Find("EggBomb_clone"));

		int score = ScoreHandler.Instance.Score;
		// Swiping through a flying clone scores 250 and adds one to the clone count.
		host.Do("move @ClonedClone");
		Assert.Equal(score + 250, ScoreHandler.Instance.Score);
		Assert.Equal(1, GameMenu.Instance.Score);

		// at full ground speed an obstacle clones again after the shorter f_maxCloningTime
		host = Play.Menu();
		// Setting the base speed before `StartRun` makes the run begin at the maximum ground
		// speed.
		Game.Instance.f_baseGroundSpeed = Game.Instance.f_maxGroundSpeed;
		Play.StartRun(host);
		host.Do("touch 600 360");
		List<Transform> wave = Play.Children(Game.Instance.tr_obstacleParent);
		// Counts only the clones spawned under the last obstacle of the wave. The first one must
		// appear within 8 s, and the second within 2.05 s after that.
		System.Func<int> clones = () => Play.Children(wave[wave.Count - 1]).FindAll(child => child.name == "ClonedClone").Count;
		host.Until(() => clones() == 1, 8f);
		host.Do("wait 2.05");
		Assert.Equal(2, clones());
	}

	[Fact]
	public void ClickingAClonedCloneKillsItWithMouseKills()
	{
		// With `--kill Mouse` a click, not a swipe, kills the clone for the same 250 points.
		Host host = Play.Run("--kill", "Mouse");
		host.Do("touch 600 360");
		host.Until(() => Play.Find("ClonedClone") != null, 8f);
		host.Do("wait 2", "click @ClonedClone");
		Assert.Equal(250, ScoreHandler.Instance.Score);
		Assert.Equal(1, GameMenu.Instance.Score);
	}

	[Fact]
	public void APowerupFallsDuringPlayAndASwipePicksItUp()
	{
		Host host = Play.Run();
		host.Do("touch 600 360");
		host.Until(() => Play.Find("PU_Parent") != null, 10.5f);
		Powerup powerup = Play.Find("PU_Parent").transform.parent.GetComponent<Powerup>();
		float y = powerup.transform.position.y;
		host.Do("wait 0.5");
		Assert.True(powerup.transform.position.y < y);

		host.Do("move @PU_Parent");
		// A pickup hides every visual object and plays the pickup particles. 1.1 s later the
		// object is destroyed, which Unity's overloaded `==` reports as null.
		Assert.All(powerup.go_objects, go => Assert.False(go.activeSelf));
		Assert.True(powerup.ps_pickup.IsAlive());
		host.Do("wait 1.1");
		Assert.True(powerup == null);
	}

	[Fact]
	public void TheBossFliesInTakesSwipesAndScoresWhenBeaten()
	{
		Host host = Play.Run();
		// God mode keeps the diver alive through the long wait for the boss, up to 300 s.
		Game.Instance.b_godMode = true;
		Boss boss = Boss.Instance;
		host.Until(() => boss.CurrentState == BossState.MoveToScreen, 300f);
		Assert.Equal(1, boss.BossLevel);
		Assert.Single(Play.Children(Game.Instance.tr_obstacleParent));
		host.Until(() => boss.CurrentState == BossState.OnScreen, 5f);
		Assert.Equal(6.5f, boss.transform.localPosition.x, 0.1f);
		host.Do("wait 1");
		Assert.NotNull(Play.Find("EggBomb_boss"));

		int score = ScoreHandler.Instance.Score;
		// one hit a swipe; an egg in front of the boss takes the swipe instead
		UIProgressBar bar = boss.o_healthBar;
		host.Do("touch @BossCollider", "release", "wait 0.05");
		// One swipe takes the bar from 1 to 10/11, so the boss has eleven hits. The loop allows up
		// to 20 swipes and stops as soon as the boss leaves `OnScreen`, because eggs can absorb
		// some swipes.
		Assert.Equal(10f / 11f, bar.value, 0.001f);
		for (int i = 0; i < 20 && boss.CurrentState == BossState.OnScreen; i++) { host.Do("touch @BossCollider", "release", "wait 0.05"); }
		Assert.Equal(BossState.DeathSceen, boss.CurrentState);
		Assert.InRange(ScoreHandler.Instance.Score - score, 10000, 12000);
		Assert.Null(Play.Find("BossHealthBarParent"));

		// About five seconds after death the boss returns to `Idle` and a normal wave of two to
		// five obstacles resumes.
		host.Do("wait 5.1");
		Assert.Equal(BossState.Idle, boss.CurrentState);
		Assert.InRange(Play.Children(Game.Instance.tr_obstacleParent).Count, 2, 5);
	}

	[Fact]
	public void ADeadDiverGetsTheRescueCountdownAndARescueRespawnsIt()
	{
		Host host = Play.Run();
		// With no input the diver falls and collides within 5 s. The rescue countdown then shows 3
		// two seconds later and drops one per second; one second after reaching 0 the run goes to
		// `GameOver`.
		host.Until(() => Game.Instance.DiverCollided, 5f);
		host.Do("wait 2");
		Assert.Equal(GameMenuState.Rescue, Play.State);
		Assert.Equal("3", Play.Text("RescueCounter"));
		host.Do("wait 1");
		Assert.Equal("2", Play.Text("RescueCounter"));
		host.Do("wait 2");
		Assert.Equal("0", Play.Text("RescueCounter"));
		host.Do("wait 1");
		Assert.Equal(GameMenuState.GameOver, Play.State);

		// Buying product 2 adds 30 rescues to the starting 3, giving 33. Using one on the next
		// death leaves 32, and the run resumes with a respawn effect.
		RescueHandler.Instance.RescueIAP(2);
		Play.StartRun(host);
		host.Until(() => Play.State == GameMenuState.Rescue, 8f);
		host.Do("send GameMenu BtnRescueUsed");
		Assert.Equal(32, RescueHandler.Instance.RescueAmount);
		Assert.Equal(29, PlayerPrefs.GetInt("ShieldLvl2"));
		Assert.Equal(GameMenuState.InGame, Play.State);
		Assert.False(Game.Instance.DiverCollided);
		Assert.True(Game.Instance.ps_respawn.IsAlive());
	}

	[Fact]
	public void WithNoRescuesLeftTheBuyRescuePanelOpensAndPlaysItsHelp()
	{
		Host host = Play.Menu();
		// Using all three starting rescues makes the next death open `BuyRescue` instead of the
		// countdown.
		for (int i = 0; i < 3; i++) { RescueHandler.Instance.UseRescue(); }
		Play.StartRun(host);
		host.Until(() => Play.State == GameMenuState.BuyRescue, 8f);
		Assert.NotNull(Play.Find("06 BuyRescue"));
		Assert.Contains(Play.Find("06 BuyRescue").GetComponent<BuyRescuePanel>().as_help, help => help.isPlaying);
	}

	[Fact]
	public void PauseStopsPlayAndResumeGoesOn()
	{
		Host host = Play.Run();
		// Pause freezes the diver animation, swim sound and obstacles, so an obstacle must not
		// move during a full second. Resume restarts all three, and quitting from pause returns to
		// `Main`.
		host.Do("touch 600 360", "wait 0.5", "send GameMenu BtnPauseGame");
		Assert.Equal(GameMenuState.Pause, Play.State);
		Assert.True(Game.Instance.o_diverAnim.Paused);
		Assert.False(Game.Instance.as_swim.isPlaying);
		Transform obstacle = Play.Children(Game.Instance.tr_obstacleParent)[0];
		Vector3 at = obstacle.position;
		host.Do("wait 1");
		Assert.Equal(at, obstacle.position);

		host.Do("send GameMenu BtnResumeGame", "wait 0.2");
		Assert.Equal(GameMenuState.InGame, Play.State);
		Assert.False(Game.Instance.o_diverAnim.Paused);
		Assert.True(Game.Instance.as_swim.isPlaying);
		Assert.True(obstacle.position.x < at.x);

		host.Do("send GameMenu BtnPauseGame", "send GameMenu BtnQuitGame");
		Assert.Equal(GameMenuState.Main, Play.State);
	}

	[Fact]
	public void GameOverCountsUpSavesBestsAndUnlocksAchievements()
	{
		Host host = Play.Menu();
		// The first `BtnGameCenter` signs in, which lets the end of the run post the two
		// leaderboard scores.
		host.Do("send GameMenu BtnGameCenter");
		host.Do("send GameMenu BtnPlay", "touch 600 360", "move 700 360");
		for (int i = 0; i < 30; i++) { GameMenu.Instance.CloneHit(); }
		ScoreHandler.Instance.Score = 150000;
		int reviews = EtceteraAndroid.ReviewsAsked;
		host.Do("send GameMenu BtnEndGame");

		Assert.Equal(GameMenuState.GameOver, Play.State);
		// The `BestScore` key holds the clone count (30); the points (150000) are stored under
		// `highscore` and shown with a dot as thousands separator.
		Assert.Equal(30, PlayerPrefs.GetInt("BestScore"));
		Assert.Equal(150000, PlayerPrefs.GetInt("highscore"));
		Assert.Equal("150.000", Play.Text("HighScore"));
		Assert.Equal("30", Play.Text("BestClones"));
		Assert.True(PlayerPrefs.HasKey("Achievement05_earned"));
		Assert.False(PlayerPrefs.HasKey("Achievement04_earned"));
		Assert.Equal(30, PlayGameServices.Scores["YOUR_GPG_CLONES_LEADERBOARD_ID"]);
		Assert.Equal(150000, PlayGameServices.Scores["YOUR_GPG_POINTS_LEADERBOARD_ID"]);
		Assert.Equal("30", FlurryAndroid.Events.FindLast(e => e.Key == "PointsInGame").Value["Points"]);

		// Achievement 01 is unlocked after the first 0.2 s, unlike 05, which is earned at once;
		// its sprite turns white while 02 stays tinted.
		host.Do("wait 0.2");
		Assert.True(PlayerPrefs.HasKey("Achievement01_earned"));
		Assert.False(PlayerPrefs.HasKey("Achievement02_earned"));
		Assert.Contains("YOUR_GPG_ACHIEVEMENT_01_ID", PlayGameServices.Achievements);
		Assert.Equal(Color.white, Play.Find("Achievement01").GetComponent<UISprite>().color);
		Assert.NotEqual(Color.white, Play.Find("Achievement02").GetComponent<UISprite>().color);
		Assert.Null(Play.Find("MainButton"));

		// The main and continue buttons only appear once the count-up finishes about 1.6 s after
		// game over. A single game must not ask for a review.
		host.Do("wait 1.4");
		Assert.Equal("30", Play.Text("GameOverClones"));
		Assert.Equal("150.000", Play.Text("GameOverScore"));
		Assert.NotNull(Play.Find("MainButton"));
		Assert.NotNull(Play.Find("ContinueButton"));
		Assert.Equal(reviews, EtceteraAndroid.ReviewsAsked);
	}

	[Fact]
	public void GameOverWithNoClonesOnlyPlaysTheGameOverSound()
	{
		Host host = Play.Run();
		PlayerPrefs.SetInt("highscore", 500);
		host.Do("send GameMenu BtnEndGame");
		Assert.Equal(GameMenuState.GameOver, Play.State);
		// With no clones the labels stay at 0 and no win stars show. Only the game over sound
		// plays, and the main button is back after one second.
		Assert.True(Play.Find("GameOverSound").audio.isPlaying);
		host.Do("wait 1");
		Assert.Equal("0", Play.Text("GameOverScore"));
		Assert.Equal("0", Play.Text("HighScore"));
		Assert.Null(Play.Find("WinStars"));
		Assert.NotNull(Play.Find("MainButton"));
	}
}
