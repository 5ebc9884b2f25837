// Builds the game's two scenes in code, as their Unity scenes would hold them: level 0 (the loader)
// and level 1 (the game). Art and sound are blank placeholders; prefabs are templates under the
// inactive "Prefabs" object, which Instantiate copies.
using UnityEngine;

/// <summary>
/// Holds the options from the host's command line and builds each level on request; the host
/// registers BuildLoader as level 0 and BuildGame as level 1.
/// </summary>
public class Scenes
{
	private readonly ControlType en_control;
	private readonly KillType en_kill;
	/// <summary>
	/// True only with `--reset`; it adds a ResetGame object to the loader scene.
	/// </summary>
	private readonly bool b_reset;

	public Scenes(ControlType control, KillType kill, bool reset)
	{
		en_control = control;
		en_kill = kill;
		b_reset = reset;
	}

	#region helpers

	/// <summary>
	/// A null parent makes a root object. The position is local: Ground02 at x 21 under Level at x
	/// 1000 sits at world x 1021.
	/// </summary>
	private static GameObject Make(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Returns the same object so the call can wrap Make; children of an inactive object are
	/// inactive in the hierarchy too.
	/// </summary>
	private static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	private static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Each sound gets its own object, named after the sound, with a clip of that name and length.
	/// </summary>
	private static AudioSource Sound(string name, Transform parent, float length = 0.5f)
	{
		AudioSource source = Make(name, parent).AddComponent<AudioSource>();
		source.clip = new AudioClip(name, length);
		return source;
	}

	/// <summary>
	/// Names are numbered from 1: Sounds("Tap", parent, 2) gives Tap1 and Tap2.
	/// </summary>
	private static AudioSource[] Sounds(string name, Transform parent, int count, float length = 0.5f)
	{
		AudioSource[] sources = new AudioSource[count];
		for (int i = 0; i < count; i++) { sources[i] = Sound(name + (i + 1), parent, length); }
		return sources;
	}

	/// <summary>
	/// Sets the playing time and whether the system starts playing on its own.
	/// </summary>
	private static ParticleSystem Particles(GameObject go, float duration, bool playOnAwake)
	{
		ParticleSystem ps = go.AddComponent<ParticleSystem>();
		ps.duration = duration;
		ps.playOnAwake = playOnAwake;
		return ps;
	}

	/// <summary>A particle prefab that removes itself once played out.</summary>
	private static ParticleSystem ParticlePrefab(string name, Transform prefabs)
	{
		GameObject go = Make(name, prefabs);
		go.AddComponent<AutoDestruct>();
		return Particles(go, 1f, true);
	}

	/// <summary>
	/// The depth is always 10, so the flat 2D boxes still have depth along z.
	/// </summary>
	private static Collider Box(GameObject go, float width, float height)
	{
		Collider box = go.AddComponent<Collider>();
		box.size = new Vector3(width, height, 10f);
		return box;
	}

	/// <summary>
	/// Returns a new array on each call, so no two holders share one.
	/// </summary>
	private static Color[] Colors() { return new Color[] { Color.white, new Color(0.85f, 0.9f, 1f, 1f) }; }

	#endregion

	/// <summary>
	/// The loader scene: a UI root with the tap label, and the Loader object that holds it.
	/// </summary>
	public void BuildLoader()
	{
		Transform ui = Make("UI Root", null).transform;
		Loader loader = Make("Loader", null).AddComponent<Loader>();
		loader.o_tap = Label("Tap", ui, "tap to continue");

		if (b_reset) { Make("ResetGame", null).AddComponent<ResetGame>(); }
	}

	/// <summary>
	/// The game scene. Objects created here are wired to each other through public fields, so the
	/// order matters where one field needs an object made earlier.
	/// </summary>
	public void BuildGame()
	{
		// level, around world x 1000
		Camera cam = Make("LevelCamera", null, 1000f, 0f, -10f).AddComponent<Camera>();
		// Level and LevelCamera share x 1000, so the camera, 10 units back on z, looks at the
		// level's local origin.
		Transform level = Make("Level", null, 1000f).transform;
		// Prefabs is inactive, so the templates under it stay inactive in the hierarchy until
		// Instantiate copies them.
		Transform prefabs = Inactive(Make("Prefabs", null)).transform;
		Transform ui = Make("UI Root", null).transform;

		// Only a transform with no collider; GameMenu receives it as tr_topCollider.
		Transform topCollider = Make("TopCollider", level).transform;
		// The ground collider lies 6 units below the level's centre and is 60 wide, far wider than
		// one 21-wide tile.
		Box(Make("GroundCollider", level, 0f, -6f), 60f, 1f);

		Game game = Make("Game", null).AddComponent<Game>();
		game.en_control = en_control;
		game.en_kill = en_kill;
		game.cam_level = cam;
		// f_bgWidth matches the x 21 of each second tile below, so each pair of grounds and
		// backgrounds sits side by side.
		game.f_bgWidth = 21f;
		// The z values 1, 5 and 8 put the ground in front of the near and far backgrounds.
		game.tr_grounds = new Transform[] { Make("Ground01", level, 0f, -5f, 1f).transform, Make("Ground02", level, 21f, -5f, 1f).transform };
		game.tr_bg01 = new Transform[] { Make("Background01a", level, 0f, 0f, 5f).transform, Make("Background01b", level, 21f, 0f, 5f).transform };
		game.tr_bg02 = new Transform[] { Make("Background02a", level, 0f, 0f, 8f).transform, Make("Background02b", level, 21f, 0f, 8f).transform };
		// Seven maximum health values, from 100 up to 160 in steps of 10.
		game.f_max_healths = new float[] { 100f, 110f, 120f, 130f, 140f, 150f, 160f };

		// The cloud moves at 0.5 between local x -12 and 12.
		CloudMover cloud = Make("Cloud", level, 0f, 4f, 9f).AddComponent<CloudMover>();
		cloud.f_speed = 0.5f;
		cloud.f_startPos = -12f;
		cloud.f_endPos = 12f;

		// RandomSoundPlayer is given its own AudioSource on the same object; it plays the two
		// clips on its own, 3 to 6 seconds apart.
		RandomSoundPlayer ambience = Make("Ambience", level).AddComponent<RandomSoundPlayer>();
		ambience.gameObject.AddComponent<AudioSource>();
		ambience.ac_sounds = new AudioClip[] { new AudioClip("Bubbles", 2f), new AudioClip("Whale", 3f) };
		ambience.b_autoPlay = true;
		ambience.f_minInterval = 3f;
		ambience.f_maxInterval = 6f;

		// diver
		GameObject diverParent = Make("DiverParent", level, -5f);
		// Nesting is DiverParent, then MoveSin, then Diver, which holds the collider, the animator
		// and both sprites.
		game.go_diverParent = diverParent;
		game.tr_moveSin = Make("MoveSin", diverParent.transform).transform;
		GameObject diver = Make("Diver", game.tr_moveSin);
		diver.AddComponent<DiverCollider>();
		Box(diver, 1f, 0.8f);
		game.o_diverAnim = diver.AddComponent<tk2dSpriteAnimator>();
		game.go_baseSprite = Make("DiverBase", diver.transform);
		game.go_baseSprite.AddComponent<tk2dSprite>();
		// The dead sprite starts inactive; the live base sprite is shown first.
		game.go_deadSprite = Inactive(Make("DiverDead", diver.transform));
		game.go_deadSprite.AddComponent<tk2dSprite>();
		// The respawn particles sit under DiverParent, not under Diver.
		game.ps_respawn = Particles(Make("Respawn", diverParent.transform), 1f, false);

		Transform sounds = Make("Sounds", game.transform).transform;
		game.as_tap = Sounds("Tap", sounds, 2);
		game.as_swipe = Sounds("Swipe", sounds, 2);
		// The swim clip is 1000 seconds long.
		game.as_swim = Sound("Swim", sounds, 1000f);
		game.as_death = Sounds("Death", sounds, 2);
		game.as_eggHit = Sound("EggHit", sounds);
		game.as_eggSwiped = Sound("EggSwiped", sounds);

		// Skull particle prefabs that remove themselves once played out.
		game.ps_barrelHitSkulls = new ParticleSystem[] { ParticlePrefab("BarrelHitSkull01", prefabs), ParticlePrefab("BarrelHitSkull02", prefabs) };
		game.ps_groundHitSkull = ParticlePrefab("GroundHitSkull", prefabs);

		// prefabs
		ParticleSystem swipeDeath = ParticlePrefab("SwipeDeath", prefabs);
		ParticleSystem swipeDeath2 = ParticlePrefab("SwipeDeath2", prefabs);
		ParticleSystem hitDeath = ParticlePrefab("HitDeath", prefabs);

		EggBomb egg = Make("EggBomb", prefabs).AddComponent<EggBomb>();
		// Both egg prefabs carry the "EggBomb" tag, so a lookup by tag finds the plain and the
		// boss eggs alike.
		egg.gameObject.tag = "EggBomb";
		Box(egg.gameObject, 0.5f, 0.6f);
		egg.f_minSpeed = 1f;
		egg.f_maxSpeed = 2f;
		egg.go_swipeDeathParticlePrefab = swipeDeath.gameObject;
		egg.go_hitDeathParticlePrefab = hitDeath.gameObject;

		EggBombBoss bossEgg = Make("EggBombBoss", prefabs).AddComponent<EggBombBoss>();
		bossEgg.gameObject.tag = "EggBomb";
		Box(bossEgg.gameObject, 0.6f, 0.7f);
		bossEgg.go_swipeDeathParticlePrefab = swipeDeath.gameObject;
		bossEgg.go_hitDeathParticlePrefab = hitDeath.gameObject;

		ClonedClone clonedClone = Make("ClonedClone", prefabs).AddComponent<ClonedClone>();
		clonedClone.gameObject.AddComponent<AudioSource>();
		Box(clonedClone.gameObject, 1f, 1f);
		// Live and Dead children; Dead starts inactive, and the tint sprite sits on Live.
		clonedClone.go_live = Make("Live", clonedClone.transform);
		clonedClone.o_tint = clonedClone.go_live.AddComponent<tk2dSprite>();
		clonedClone.go_dead = Inactive(Make("Dead", clonedClone.transform));
		clonedClone.c_colors = Colors();
		// A ClonedClone drops copies of the plain egg prefab.
		clonedClone.go_eggBombPrefab = egg.gameObject;
		clonedClone.ac_birth = new AudioClip("CloneBirth", 0.5f);
		clonedClone.ac_death = new AudioClip[] { new AudioClip("CloneDeath1", 0.5f), new AudioClip("CloneDeath2", 0.5f) };
		clonedClone.go_swipeDeathParticlePrefab = swipeDeath.gameObject;
		clonedClone.go_swipeDeathParticlePrefab2 = swipeDeath2.gameObject;
		clonedClone.go_hitDeathParticlePrefab = hitDeath.gameObject;

		// Sits at local x 1008, y 7 under Prefabs.
		Powerup powerup = Make("Powerup", prefabs, 1008f, 7f).AddComponent<Powerup>();
		powerup.gameObject.AddComponent<AudioSource>().clip = new AudioClip("Pickup", 0.5f);
		powerup.go_chutes = new GameObject[] { Inactive(Make("Chute01", powerup.transform)), Inactive(Make("Chute02", powerup.transform)) };
		Transform objects = Make("Objects", powerup.transform).transform;
		powerup.go_objects = new GameObject[5];
		// The five children are named after PowerupType in enum order, so index i in go_objects is
		// PowerupType i; all start inactive.
		for (int i = 0; i < 5; i++) { powerup.go_objects[i] = Inactive(Make(((PowerupType)i).ToString(), objects)); }
		Box(Make("PU_Parent", powerup.transform), 1.5f, 1.5f);
		powerup.ps_pickup = Particles(Make("PickupParticle", powerup.transform), 1f, false);

		// obstacles: an inactive pool under the idle parent
		game.tr_obstacleParent = Make("ObstacleParent", level).transform;
		// Ten obstacles wait inactive under ObstaclePool, 100 units below the level, while
		// ObstacleParent starts empty.
		game.tr_obstacleParent_idle = Make("ObstaclePool", level, 0f, -100f).transform;
		for (int i = 0; i < 10; i++)
		{
			Obstacle obstacle = Inactive(Make("Obstacle", game.tr_obstacleParent_idle)).AddComponent<Obstacle>();
			obstacle.o_rock = Make("Rock", obstacle.transform).AddComponent<tk2dSprite>();
			// Each obstacle gets its own color array from Colors.
			obstacle.c_rockColors = Colors();
			GameObject clone = Make("CloneParent", obstacle.transform, 0f, 2.5f);
			Box(clone, 1.2f, 1.2f);
			obstacle.tr_clone = clone.transform;
			obstacle.o_go_cloneLive = Make("CloneLive", clone.transform);
			obstacle.go_cloneDead = Inactive(Make("CloneDead", clone.transform));
			obstacle.tr_shell = Make("Shell", obstacle.transform, 0f, 2.2f).transform;
			// The obstacle's egg starts inactive, at the clone's height of 2.5.
			obstacle.go_eggBomb = Inactive(Make("ObstacleEggBomb", obstacle.transform, 0f, 2.5f));
			// All pooled obstacles share the one ClonedClone prefab.
			obstacle.go_clonedClonePrefab = clonedClone.gameObject;
			obstacle.ps_cloneHit = Particles(Inactive(Make("CloneHitParticle", clone.transform)), 1f, false);
		}

		// boss
		Boss boss = Make("Boss", level, 15f).AddComponent<Boss>();
		boss.gameObject.AddComponent<AudioSource>();
		game.tr_boss = boss.transform;
		boss.tr_resize = Make("Resize", boss.transform).transform;
		boss.go_phases = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			boss.go_phases[i] = Make("Phase0" + (i + 1), boss.tr_resize);
			// Only Phase01 starts active; Phase02 to Phase05 start inactive.
			boss.go_phases[i].SetActive(i == 0);
		}
		Box(Make("BossCollider", boss.transform), 3f, 3f);
		// The boss health bar starts hidden with its inactive parent.
		boss.tr_healthBarParent = Inactive(Make("BossHealthBarParent", boss.transform)).transform;
		boss.o_healthBar = Make("BossHealthBar", boss.tr_healthBarParent).AddComponent<UIProgressBar>();
		boss.go_eggBombPrefab = bossEgg.gameObject;
		boss.ps_death = Particles(Make("BossDeath", boss.transform), 2f, false);
		boss.ps_hit = Particles(Make("BossHit", boss.transform), 0.5f, false);
		// BossHit2 is a prefab copied for each use, unlike BossHit, which lives on the boss.
		boss.ps_hit2 = ParticlePrefab("BossHit2", prefabs);
		boss.ac_death = new AudioClip("BossDeath", 2f);
		boss.ac_hit = new AudioClip("BossHit", 0.3f);

		// menu
		GameMenu menu = Make("GameMenu", null).AddComponent<GameMenu>();
		menu.cam_level = cam;
		menu.tr_topCollider = topCollider;
		menu.as_btnClick = Sound("ButtonClick", menu.transform);
		menu.as_cloneHit = Sound("CloneHit", menu.transform);
		menu.go_menuBG = Make("MenuBackground", ui);
		menu.o_fps = Label("FPS", ui);
		menu.go_music = Make("Music", null);
		menu.go_music.AddComponent<AudioSource>();
		Transform trails = Make("Trails", ui).transform;
		game.tr_trailObject = new Transform[5];
		// Trail names count from 0, Trail00 to Trail04, unlike the phases and achievements, which
		// count from 1.
		for (int i = 0; i < 5; i++) { game.tr_trailObject[i] = Make("Trail0" + i, trails).transform; }

		UIPanelManager panelManager = Make("UIPanelManager", ui).AddComponent<UIPanelManager>();
		menu.o_panelManager = panelManager;
		// Eleven panels numbered 00 to 10, in the same order as GameMenuState from Main to More.
		string[] panelNames = { "00 Main", "01 InGame", "02 Pause", "03 GameOver", "04 Rescue", "05 GetReady", "06 BuyRescue", "07 StoreMessage", "08 MultiStart", "09 MultiMessage", "10 More" };
		Transform[] panels = new Transform[panelNames.Length];
		for (int i = 0; i < panels.Length; i++)
		{
			// Every panel starts inactive with a UIPanel and a PanelDismiss, so no panel shows
			// until something activates one.
			GameObject panel = Inactive(Make(panelNames[i], panelManager.transform));
			panel.AddComponent<UIPanel>();
			panel.AddComponent<PanelDismiss>();
			panels[i] = panel.transform;
		}

		// 00 Main
		menu.go_musicOn = Make("MusicOn", panels[0]);
		menu.go_musicOff = Make("MusicOff", panels[0]);
		menu.o_removeAds = Label("RemoveAdsText", panels[0], "remove ads");
		Make("Title", panels[0], 0f, 3f).AddComponent<Mover>();
		// Only the Android position is set.
		Make("BackButton", panels[0]).AddComponent<PlatformDependentPosition>().v_pos_Android = new Vector3(-4f, -3f, 0f);
		PublisherDependentPosition storeBadge = Make("StoreBadge", panels[0]).AddComponent<PublisherDependentPosition>();
		// The store badge is positioned for Google Play and the Amazon badge is tied to Amazon.
		storeBadge.en_publisher = PublisherType.GooglePlay;
		storeBadge.v_pos = new Vector3(4f, -3f, 0f);
		PublisherDependentDestroy amazonBadge = Make("AmazonBadge", panels[0]).AddComponent<PublisherDependentDestroy>();
		amazonBadge.en_publisher = PublisherType.Amazon;
		amazonBadge.en_mode = DestroyMode.KeepOnlyOnThisPlatform;
		// The hint is tied to RunPlatform.Android.
		Make("EditorHint", panels[0]).AddComponent<DestroyAsset>().en_platform = RunPlatform.Android;

		// 01 InGame
		ScoreHandler scores = Make("ScoreHandler", null).AddComponent<ScoreHandler>();
		scores.o_score = Label("Score", panels[1], "0");
		scores.o_score.gameObject.AddComponent<CountingNumber>();
		// Points per kill: clone 100, cloned clone 250, its egg 50, boss egg 100, boss 10000.
		scores.i_cloneScore = 100;
		scores.i_clonedCloneScore = 250;
		scores.i_clonedCloneEggScore = 50;
		scores.i_bossEggScore = 100;
		scores.i_bossScore = 10000;
		menu.o_ingameScore = Label("CloneCount", panels[1], "0");
		game.o_healthBar = Make("HealthBar", panels[1]).AddComponent<UIProgressBar>();
		game.o_shieldLevel = Label("ShieldLevel", panels[1]);
		game.o_shieldLevel.gameObject.AddComponent<FlashAlphaGUI>();
		PowerupHandler powerups = Make("PowerupHandler", null).AddComponent<PowerupHandler>();
		powerups.go_poweruPrefab = powerup.gameObject;
		powerups.f_shieldDuration = 5f;
		// The shield bar starts inactive, with its slider below it.
		powerups.go_shieldBar = Inactive(Make("ShieldBar", panels[1]));
		powerups.o_shieldBar = Make("ShieldSlider", powerups.go_shieldBar.transform).AddComponent<UISlider>();

		// 02 Pause
		Label("PauseTitle", panels[2], "paused");

		// 03 GameOver
		GameOverPanel gameOver = panels[3].gameObject.AddComponent<GameOverPanel>();
		gameOver.o_cloneScore = Label("GameOverClones", panels[3], "0");
		gameOver.o_score = Label("GameOverScore", panels[3], "0");
		gameOver.o_highScore = Label("HighScore", panels[3], "0");
		menu.o_gameOverBestScore = Label("BestClones", panels[3], "0");
		gameOver.o_achievementIcons = new UISprite[3];
		// Three icons, Achievement01 to Achievement03, one per value in i_achievementValues (25,
		// 50 and 100).
		for (int i = 0; i < 3; i++) { gameOver.o_achievementIcons[i] = Make("Achievement0" + (i + 1), panels[3]).AddComponent<UISprite>(); }
		gameOver.c_off = new Color(0.3f, 0.3f, 0.3f, 1f);
		gameOver.c_on = Color.white;
		// The main and continue buttons and the win stars start inactive inside the panel.
		gameOver.go_mainBtn = Inactive(Make("MainButton", panels[3]));
		gameOver.go_continueBtn = Inactive(Make("ContinueButton", panels[3]));
		gameOver.go_winStarsGenerator = Inactive(Make("WinStars", panels[3]));
		gameOver.as_win = Sound("Win", panels[3], 1f);
		gameOver.as_badge = Sound("Badge", panels[3]);
		gameOver.as_minimum = Sound("Minimum", panels[3]);
		gameOver.as_gameOver = Sound("GameOverSound", panels[3], 1f);
		gameOver.i_achievementValues = new int[] { 25, 50, 100 };

		// 04 Rescue
		panels[4].gameObject.AddComponent<RescuePanel>().o_counter = Label("RescueCounter", panels[4], "3");
		menu.o_rescueScore = Label("RescueClones", panels[4]);
		menu.o_rescueBest = Label("RescueBest", panels[4]);

		// 05 GetReady
		panels[5].gameObject.AddComponent<GetReady>();
		Label("GetReadyHint", panels[5], "swipe to start");

		// 06 BuyRescue
		panels[6].gameObject.AddComponent<BuyRescuePanel>().as_help = Sounds("Help", panels[6], 2, 1.5f);
		menu.o_prices = new UILabel[6];
		// Six price labels, Price01 to Price06, one for each product number 1 to 6.
		for (int i = 0; i < 6; i++) { menu.o_prices[i] = Label("Price0" + (i + 1), panels[6]); }
		menu.o_storeScore = Label("StoreClones", panels[6]);
		menu.o_storeBest = Label("StoreBest", panels[6]);
		menu.o_buyRescueScore = Label("BuyRescueClones", panels[6]);
		menu.o_buyRescueBest = Label("BuyRescueBest", panels[6]);

		// 07 StoreMessage
		StoreHandler_Google store = Make("StoreHandler_Google", null).AddComponent<StoreHandler_Google>();
		store.o_storeMessage = Label("StoreMessage", panels[7]);

		// 10 More
		TreasureChest chest = Make("TreasureChest", panels[10]).AddComponent<TreasureChest>();
		chest.tr_helper = Make("ChestHelper", chest.transform).transform;
		chest.tr_chest = Make("Chest", chest.tr_helper).transform;
		chest.go_pickupParticlePrefab = ParticlePrefab("ChestPickup", prefabs).gameObject;

		// handlers
		RescueHandler rescues = Make("RescueHandler", null).AddComponent<RescueHandler>();
		rescues.o_ingame = Label("RescueCount", panels[1]);
		rescues.o_gameOver = Label("GameOverRescues", panels[3]);
		rescues.o_rescue = Label("RescueRescues", panels[4]);
		// The handlers are root objects, active from the start; InterstitialHandler gets a limit
		// of 3.
		Make("InterstitialHandler", null).AddComponent<InterstitialHandler>().i_limit = 3;
		Make("BannerAdHandler", null).AddComponent<BannerAdHandler>();
		Make("FlurryHandler", null).AddComponent<FlurryHandler>();
		Make("AppReviewHandler", null).AddComponent<AppReviewHandler>();
		Make("FacebookHandler_Android", null).AddComponent<FacebookHandler_Android>();
		Make("TwitterHandler_Android", null).AddComponent<TwitterHandler_Android>();
		Make("MailHandler_Android", null).AddComponent<MailHandler_Android>();
		Make("GPGHandler", null).AddComponent<GPGHandler>();
	}
}
