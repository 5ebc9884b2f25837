/*
 * Runs a side-scrolling swim game through a single MonoBehaviour. It scrolls three parallax layers
 * and a pool of obstacles to the left at one shared ground speed, moves the diver by one of three
 * control schemes, and handles swipe raycasts, health, death and boss waves. Awake publishes the
 * static Instance and copies the control and kill settings into Global, and Start builds the
 * shuffled obstacle-height list and the destination list. ResetTrack must have run before the menu
 * reaches InGame, because l_obstacles is only created there. Obstacles move between an active list
 * and an idle pool that sit under two parent transforms, and after i_wavesToBoss waves the boss is
 * sent in instead of a new wave.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
	/// <summary>
	/// Static handle assigned in Awake; the last Game to awake overwrites it.
	/// </summary>
	internal static Game Instance;
	
	/// <summary>
	/// When true, Collided and every Hit method return without effect; HitByBoss checks only this
	/// flag, not the shield.
	/// </summary>
	public bool b_godMode = false;
	
	/// <summary>
	/// When true, CreateObstacles returns at once, so neither waves nor the boss are started.
	/// </summary>
	public bool b_noObstacles = false;
	
	// ground managing
	public float f_baseGroundSpeed = 3f;
	public float f_maxGroundSpeed = 5f;
	public float f_groundSpeedIncrement = 0.2f;
	/// <summary>
	/// Width of one layer tile; each layer has two tiles, and a tile that scrolls past -f_bgWidth
	/// jumps forward by twice this to sit behind the other.
	/// </summary>
	public float f_bgWidth;
	
	public Transform[] tr_grounds;
	
	float f_currGroundSpeed;
	
	/// <summary>
	/// For example, a current speed of 3 with a max of 5 gives 0.6.
	/// </summary>
	public float GroundSpeedPercent { get { return f_currGroundSpeed / f_maxGroundSpeed; } }
	
	public float CurrentGroundSpeed { get { return f_currGroundSpeed; } }
	
	Vector3 v_groundRepos;

	// background managing
	public Transform[] tr_bg01;
	public Transform[] tr_bg02;

	// down sink
	public float f_sinkGrowth = 2f;
	public float f_maxSinkSpeed = 2f;
	public float f_minSinkSpeed = -2f;
	public float f_liftAmount = 3f;
	/// <summary>
	/// Tilt limit in degrees, copied from f_flappyMaxAngle in Init, so it is zero until Init runs.
	/// </summary>
	float f_maxAngle;
	public float f_flappyMaxAngle = 90f;
	
	string key;

	// character controls
	public ControlType en_control = ControlType.Tap;
	public KillType en_kill = KillType.Button;

	/// <summary>
	/// Loop index shared by the loops in Update.
	/// </summary>
	int iter;

	// flappibird swim
	float f_currSinkSpeed;

	// left right controls
	public float f_upSpeed = 7.5f;
	public float f_downSpeed = 5f;
	public float f_upDownAcc = 5f;
	/// <summary>
	/// LeftRight-mode speed, shared by up and down, so switching sides keeps the built-up speed up
	/// to the new cap; reset to zero when the touch count is not one.
	/// </summary>
	float f_upDownCurrSpeed;

	// automatic controls
	public GameObject go_diverParent;
	Transform tr_diverParent;
	/// <summary>
	/// Automatic-mode fraction of the current leg, derived from how far the front destination has
	/// scrolled toward v_autoFrom.
	/// </summary>
	float f_movePercent;
	public Transform tr_moveSin;
	public float f_amplitude;
	/// <summary>
	/// Maps f_movePercent to the vertical offset of tr_moveSin, scaled by f_amplitude.
	/// </summary>
	public AnimationCurve yCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

	// diver position
	float f_characterPosX;

	// sprites/animations
	public GameObject go_baseSprite;
	public GameObject go_deadSprite;
	float f_fallSpeed;
	tk2dSprite o_baseSprite;
	public tk2dSpriteAnimator o_diverAnim;
	Vector3 v_diverStartPos;
	Vector3 v_diverEuler;

	// swimming control
	bool b_swimStraight;
	/// <summary>
	/// Seconds the current touch has been held; at 0.25 the diver stops sinking and levels out.
	/// </summary>
	float f_swimStraightTime;

	// collided
	bool b_collided;

	// health system
	public float f_eggDamage = 20f;
	public float f_cloneDamage = 25f;
	float f_maxHealth;
	float f_currHealth;
	public UIProgressBar o_healthBar;
	/// <summary>
	/// Max health indexed by the shield level from RescueHandler, so it needs an entry for every
	/// level that can be returned.
	/// </summary>
	public float[] f_max_healths;

	// shield list
	public UILabel o_shieldLevel;

	// hit coloring
	float f_hitColorTimer;
	public float f_hitColorSpeed = 3f;

	// raycast stuff
	public Camera cam_level;
	Ray ray;
	RaycastHit hit;
	string s_hitName;
	
	public Transform[] tr_trailObject;
	
	/// <summary>
	/// Scales touch pixels to a 1024-high reference; a 768-pixel-high screen gives 1.333.
	/// </summary>
	float f_ratio;

	// obstacle creation
	public Transform tr_obstacleParent, tr_obstacleParent_idle;
	/// <summary>
	/// Active obstacles in spawn order; each is placed right of the previous, so index 0 is the
	/// leftmost.
	/// </summary>
	List<Transform> l_obstacles;
	List<Transform> l_obstacles_idle;
	List<float> l_obstacleHeights;
	/// <summary>
	/// Index of the next entry GetHeight returns from l_obstacleHeights.
	/// </summary>
	int i_obstacleHeightCounter;

	public float f_obstacleMinDist = 5f;
	public float f_obstacleMaxDist = 10f;
	public int i_minObstacles = 2;
	public int i_maxObstacles = 5;
	/// <summary>
	/// Starts outside the height list, so the first GetObstacleHeight call never has to redraw.
	/// </summary>
	float f_prevObstacleHeight = -10f;
	public float f_waveDistance = 15f;

	float f_upBoundary;
	float f_downBoundary;

	/// <summary>
	/// Automatic-mode queue whose front entry is the current target.
	/// </summary>
	List<Transform> l_destinations;
	Vector3 v_autoFrom;
	Vector3 v_autoTo;

	/// <summary>
	/// Horizontal gap from v_autoFrom to the front destination when that leg began; the denominator
	/// of f_movePercent.
	/// </summary>
	float f_autoDist;
	
	// bosses
	public Transform tr_boss;
	public int i_wavesToBoss = 20;
	public float f_bossDamage = 1f;
	/// <summary>
	/// Waves spawned since the last reset or boss; reaching i_wavesToBoss makes CreateObstacles
	/// start the boss.
	/// </summary>
	int i_waveCounter = 0;
	
	/// <summary>
	/// Latched after a swipe hits the boss so one continuous swipe deals damage once; cleared when
	/// a ray misses or no finger touches.
	/// </summary>
	bool b_bossHit;
	bool b_isBossFight;
	
	// sounds
	public AudioSource[] as_tap;
	public AudioSource[] as_swipe;
	public AudioSource as_swim;
	public AudioSource[] as_death;
	public AudioSource as_eggHit;
	public AudioSource as_eggSwiped;
	
	// particles
	public ParticleSystem[] ps_barrelHitSkulls;
	public ParticleSystem ps_groundHitSkull;
	public ParticleSystem ps_respawn;

	void Awake()
	{
		Instance = this;
		
		tr_diverParent = go_diverParent.transform;
		
		f_currGroundSpeed = f_baseGroundSpeed;
		
		// Update reads these Global copies, not the inspector fields.
		Global.en_control = en_control;
		Global.en_killType = en_kill;

		key = "CurrHealthLevel";
		// Creates the health-level key with 0 on first run only.
		if (!PlayerPrefs.HasKey(key)) { PlayerPrefs.SetInt(key, 0); }
	}

	// Use this for initialization
	void Start()
	{
		v_diverStartPos = tr_diverParent.localPosition;
		v_groundRepos = new Vector3(f_bgWidth, 0f, 0f);
		f_characterPosX = tr_diverParent.position.x;

		l_obstacleHeights = new List<float>();
		l_obstacleHeights.Add(-1f);
		l_obstacleHeights.Add(-0.5f);
		l_obstacleHeights.Add(0f);
		l_obstacleHeights.Add(0.5f);
		l_obstacleHeights.Add(1f);
		l_obstacleHeights.Add(1.5f);
		l_obstacleHeights.Add(1.75f);

		// Shuffled once here so the first run of heights is already random.
		FisherYates(l_obstacleHeights);

		l_destinations = new List<Transform>();

		o_baseSprite = go_baseSprite.GetComponent<tk2dSprite>();

		// Converted to float first so the division is not integer division.
		f_ratio = 1024f / System.Convert.ToSingle(Screen.height);
	}

	#region events

	void OnEnable()
	{
		GameMenu.onGamePaused += onGamePaused;
	}

	void OnDisable()
	{
		GameMenu.onGamePaused -= onGamePaused;
	}

	/// <summary>
	/// Pause handler from GameMenu; resuming restarts the swim sound with Play.
	/// </summary>
	void onGamePaused(bool ab_value)
	{
		if (ab_value)
		{
			o_diverAnim.Pause();
			as_swim.Pause();
		}
		else
		{
			o_diverAnim.Resume();
			as_swim.Play();
		}
	}

	// Update is called once per frame
	void Update()
	{
		// While paused nothing moves, parallax included.
		if (Global.b_gamePaused) { return; }

		if (b_collided)
		{
			// Once the body is below -50 local y, the fall stops being updated.
			if (tr_diverParent.localPosition.y < -50f) { return; }

			// Fall speed grows by 10 per second and moves the body at most 9.81 per second.
			f_fallSpeed += Time.deltaTime * 10f;
			tr_diverParent.localPosition += Time.deltaTime * Vector3.down * Mathf.Min(f_fallSpeed, 9.81f);

			v_diverEuler.z = Mathf.Lerp(v_diverEuler.z, f_fallSpeed / 9.81f * -f_maxAngle, Time.deltaTime * 3f);
			tr_diverParent.localEulerAngles = v_diverEuler;
			return;
		}

		// foreground movement
		tr_grounds[0].localPosition += Time.deltaTime * f_currGroundSpeed * Vector3.left;
		tr_grounds[1].localPosition += Time.deltaTime * f_currGroundSpeed * Vector3.left;

		// Tile wrap: with a width of 20, a tile reaching x = -20 jumps to 20, behind its partner.
		if (tr_grounds[0].localPosition.x <= -f_bgWidth) { tr_grounds[0].localPosition += v_groundRepos * 2f; }
		if (tr_grounds[1].localPosition.x <= -f_bgWidth) { tr_grounds[1].localPosition += v_groundRepos * 2f; }

		// middleground movement
		tr_bg01[0].localPosition += Time.deltaTime * f_currGroundSpeed * 0.66f * Vector3.left;
		tr_bg01[1].localPosition += Time.deltaTime * f_currGroundSpeed * 0.66f * Vector3.left;

		if (tr_bg01[0].localPosition.x <= -f_bgWidth) { tr_bg01[0].localPosition += v_groundRepos * 2f; }
		if (tr_bg01[1].localPosition.x <= -f_bgWidth) { tr_bg01[1].localPosition += v_groundRepos * 2f; }

		// background movement
		tr_bg02[0].localPosition += Time.deltaTime * f_currGroundSpeed * 0.33f * Vector3.left;
		tr_bg02[1].localPosition += Time.deltaTime * f_currGroundSpeed * 0.33f * Vector3.left;

		if (tr_bg02[0].localPosition.x <= -f_bgWidth) { tr_bg02[0].localPosition += v_groundRepos * 2f; }
		if (tr_bg02[1].localPosition.x <= -f_bgWidth) { tr_bg02[1].localPosition += v_groundRepos * 2f; }

		// Parallax scrolls in any unpaused menu state; input, diver motion and obstacles run only
		// in game.
		if (GameMenu.Instance.CurrentGameMenuState != GameMenuState.InGame) { return; }

		if (Global.en_control == ControlType.Tap)
		{
			// Tap controls react only to exactly one touch; with two fingers down no phase is
			// handled.
			if (Input.touchCount == 1)
			{
				#region tap touch phase
				if (Input.touches[0].phase == TouchPhase.Began) { Press(); } // began

				// stationary or moved
				else if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary) { Hold(); }

				// ended or cancelled
				else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled) { Release(); }
				#endregion
			}
		}
		else if (Global.en_control == ControlType.LeftRight)
		{
			if (Input.touchCount == 1)
			{
				#region left right detection
				if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary)
				{
					HoldLeftRight(Input.touches[0].position);
				}
				#endregion
			}
			else { f_upDownCurrSpeed = 0f; }
		}

		// Every touch casts a ray from the level camera each frame, and any hit is dispatched by
		// SwipeHit; a new touch also plays a random swipe sound.
		if (Global.en_killType == KillType.Swipe)
		{
			iter = 0;
			while (iter < Input.touches.Length)
			{
				if (Input.touches[iter].phase == TouchPhase.Began)
				{
					as_swipe[UnityEngine.Random.Range(0, as_swipe.Length)].Play();
				}
				
				ray = cam_level.ScreenPointToRay(Input.touches[iter].position);
				hit = new RaycastHit();
				
				if (Physics.Raycast(ray, out hit)) { SwipeHit(hit); }
				else if (b_bossHit) { b_bossHit = false; }
				
				// Trail objects are indexed by touch index, so tr_trailObject needs one entry per
				// simultaneous touch.
				tr_trailObject[iter].localPosition = new Vector3(Input.touches[iter].position.x, Input.touches[iter].position.y, 0f) * f_ratio;
				
				iter++;
			}
			
			if (Input.touchCount == 0 && b_bossHit) { b_bossHit = false; }
		}

		if (Global.en_control == ControlType.Tap)
		{
			#region character vertical force
			if (!b_swimStraight)
			{
				// With defaults, a Press from 2 gives -1 (rising), and a growth of 2 per second
				// brings it back to 0 after 0.5 s.
				f_currSinkSpeed = Mathf.Clamp(f_currSinkSpeed += Time.deltaTime * f_sinkGrowth, f_minSinkSpeed, f_maxSinkSpeed);
				tr_diverParent.localPosition += Time.deltaTime * Vector3.down * f_currSinkSpeed;
			}
			#endregion
		}
		else if (Global.en_control == ControlType.Automatic)
		{
			if (l_destinations.Count > 0)
			{
				// For a leg of 10 with the destination now 4 right of v_autoFrom, this gives 0.6;
				// past 1, Lerp clamps, so the position reaches v_autoTo.
				f_movePercent = (f_autoDist - (l_destinations[0].position.x - v_autoFrom.x)) / f_autoDist;

				tr_diverParent.position = Vector3.Lerp(v_autoFrom, v_autoTo, f_movePercent);
				Vector3 ov_sinPos = tr_moveSin.localPosition;
				ov_sinPos.y = f_amplitude * yCurve.Evaluate(f_movePercent);
				tr_moveSin.localPosition = ov_sinPos;

				if (tr_diverParent.position == v_autoTo)
				{
					l_destinations.RemoveAt(0);
					// The next leg starts from the reached height and targets 2.5 above the next
					// destination.
					v_autoFrom.y = v_autoTo.y;

					if (l_destinations.Count > 0)
					{
						v_autoTo = new Vector3(v_autoFrom.x, l_destinations[0].position.y + 2.5f, v_autoFrom.z);
						f_autoDist = l_destinations[0].position.x - v_autoFrom.x;
					}
				}
			}
		}

		if (!b_swimStraight)
		{
			// The tilt target is proportional to the share of the speed limit; for example, a sink
			// speed of -1 with a min of -2 and a max angle of 90 tilts 45 degrees nose up.
			if (f_currSinkSpeed > 0f) { v_diverEuler.z = Mathf.Lerp(v_diverEuler.z, f_currSinkSpeed / f_maxSinkSpeed * -f_maxAngle, Time.deltaTime * 3f); }
			else { v_diverEuler.z = Mathf.Lerp(v_diverEuler.z, f_currSinkSpeed / f_minSinkSpeed * f_maxAngle, Time.deltaTime * 3f); }
		}
		else { v_diverEuler.z = Mathf.Lerp(v_diverEuler.z, 0f, Time.deltaTime * 3f); }
		tr_diverParent.localEulerAngles = v_diverEuler; // tilt character diagonally in flight direction

		iter = 0;
		// Obstacles scroll at the foreground speed.
		while (iter < l_obstacles.Count)
		{
			l_obstacles[iter].localPosition += Time.deltaTime * f_currGroundSpeed * Vector3.left;
			iter++;
		}

		if (l_obstacles.Count > 0)
		{
			// Only the leftmost obstacle is checked; past -12 it is disabled and returned to the
			// idle pool at its parent's origin.
			if (l_obstacles[0].localPosition.x < -12f)
			{
				l_obstacles[0].parent = tr_obstacleParent_idle;
				l_obstacles[0].localPosition = Vector3.zero;
				l_obstacles[0].gameObject.SetActive(false);
				l_obstacles_idle.Add(l_obstacles[0]);
				l_obstacles.RemoveAt(0);

				// When one obstacle remains, the next wave is placed relative to it.
				if (l_obstacles.Count == 1) { CreateObstacles(false); }
			}
		}
	}
    #endregion

	public void Init()
	{
		f_maxAngle = f_flappyMaxAngle;

		Global.ClearGame();

		SetupDiver();

		i_waveCounter = 0;
	}

	/// <summary>
	/// Rebuilds the idle pool from every child of the idle parent plus all active obstacles, so the
	/// pool holds the full set whatever the prior state. With a rescue, ground speed and boss level
	/// are kept.
	/// </summary>
	public void ResetTrack(bool ab_rescueUsed)
	{
		if (!ab_rescueUsed) { f_currGroundSpeed = f_baseGroundSpeed; }

		if (l_obstacles_idle != null && l_obstacles_idle.Count > 0) { l_obstacles_idle.Clear(); }
		l_obstacles_idle = new List<Transform>();

		foreach (Transform obstacle in tr_obstacleParent_idle) { l_obstacles_idle.Add(obstacle); }

		if (l_obstacles != null && l_obstacles.Count > 0)
		{
			foreach (Transform obstacle in l_obstacles)
			{
				obstacle.parent = tr_obstacleParent_idle;
				obstacle.localPosition = Vector3.zero;
				l_obstacles_idle.Add(obstacle);
				obstacle.gameObject.SetActive(false);
			}
			l_obstacles.Clear();
		}

		l_obstacles = new List<Transform>();

		i_waveCounter = 0;

		l_destinations.Clear();

		GameObject[] go_bombs = GameObject.FindGameObjectsWithTag("EggBomb");
		// Every object tagged EggBomb is destroyed so no projectile survives the reset.
		foreach (GameObject obj in go_bombs) { Destroy(obj); }

		// Parks the boss at x 15 and returns it to idle.
		tr_boss.localPosition = new Vector3(15f, 0f, 0f);
		Boss.Instance.CurrentState = BossState.Idle;
		b_isBossFight = false;
		
		if (!ab_rescueUsed) { Boss.Instance.BossLevel = 0; }
	}

	public void ResetDiver()
	{
		b_collided = false;

		tr_diverParent.localPosition = v_diverStartPos;
		tr_diverParent.localEulerAngles = Vector3.zero;
		v_diverEuler = Vector3.zero;
		f_currSinkSpeed = 0f;
		b_swimStraight = false;

		SetupDiver();
	}

	#region tap controls
	/// <summary>
	/// Each tap restarts the hold timer, so a held tap must last another 0.25 s before swimming
	/// straight.
	/// </summary>
	void Press() // Swim character up
	{
		f_swimStraightTime = 0f;

		as_tap[UnityEngine.Random.Range(0, as_tap.Length)].Play();
		f_currSinkSpeed -= f_liftAmount;

	}

	void Hold() // Hold character steady in air
	{
		if (!b_swimStraight)
		{
			f_swimStraightTime += Time.deltaTime;
			if (f_swimStraightTime >= 0.25f) { b_swimStraight = true; }
		}
	}

	/// <summary>
	/// After a straight swim the sink speed restarts at 0; a short tap leaves the lifted speed to
	/// decay.
	/// </summary>
	void Release() // Let character fall
	{
		if (b_swimStraight)
		{
			b_swimStraight = false;
			f_currSinkSpeed = 0f;
		}
	}
	#endregion

	#region left right control functions

	void HoldLeftRight(Vector2 av_input) // Move character, depending on left or right side tap
	{
		// A touch on the left half of the screen moves the diver up, and a touch on the right half
		// moves it down.
		if (av_input.x < Screen.width / 2)
		{ // move up
			f_upDownCurrSpeed += Time.deltaTime * f_upDownAcc;
			f_upDownCurrSpeed = Mathf.Min(f_upDownCurrSpeed, f_upSpeed);

			tr_diverParent.localPosition += Vector3.up * Time.deltaTime * f_upDownCurrSpeed;
		}
		else
		{ // move down
			f_upDownCurrSpeed += Time.deltaTime * f_upDownAcc;
			f_upDownCurrSpeed = Mathf.Min(f_upDownCurrSpeed, f_downSpeed);

			tr_diverParent.localPosition += Vector3.down * Time.deltaTime * f_upDownCurrSpeed;
		}
	}
	#endregion

	#region public functions

	public Transform CharacterTransform { get { return tr_moveSin; } }

	public float CharacterPosX { get { return f_characterPosX; } }

	public bool DiverCollided { get { return b_collided; } }
	
	/// <summary>
	/// ResetTrack(true) runs first so obstacles return to the pool while speed and boss level stay,
	/// then the diver is reset, and a fresh wave starts at f_waveDistance.
	/// </summary>
	public void DiverSaved()
	{
		ResetTrack(true);
		ResetDiver();
		CreateObstacles(true);
		ps_respawn.Play();
	}

	// Called when the Player has died and after activating the rescue team
	public void SetupDiver()
	{
		go_baseSprite.SetActive(true);
		go_deadSprite.SetActive(false);
		
		f_fallSpeed = 0f;
		
		o_diverAnim.Resume();
		o_diverAnim.Play("fly_brown");
		as_swim.Play();
		
		int i_level = RescueHandler.Instance.GetShieldLevel();
		
		if (i_level == 0) { o_shieldLevel.text = string.Empty; }
		else { o_shieldLevel.text = "shield level " + i_level; }
		
		f_maxHealth = f_max_healths[i_level];
		f_currHealth = f_maxHealth;
		o_healthBar.value = f_currHealth / f_maxHealth;
	}

	/// <summary>
	/// Only the first collision per life counts, because b_collided stays set until ResetDiver. A
	/// ground hit spawns the ground skull, any other a random barrel skull.
	/// </summary>
	public void Collided(bool ab_groundHit)
	{
		if (!b_godMode && !b_collided)
		{
			b_collided = true;

			go_baseSprite.SetActive(false);
			go_deadSprite.SetActive(true);

			GameMenu.Instance.DiverDead();

			tr_diverParent.localEulerAngles = Vector3.zero;

			as_swim.Stop();

			if (ab_groundHit) { Instantiate(ps_groundHitSkull, tr_diverParent.position, Quaternion.identity); }
			else { Instantiate(ps_barrelHitSkulls[UnityEngine.Random.Range(0, ps_barrelHitSkulls.Length)], tr_diverParent.position, Quaternion.identity); }

			as_death[UnityEngine.Random.Range(0, as_death.Length)].Play();
		}
	}

	public void HealthboxCollected()
	{
		// Heals 25% of the shield level's max, capped; for example, a current health of 90 with a
		// max of 100 heals to 100.
		f_currHealth = Mathf.Min(f_maxHealth, f_currHealth + 0.25f * f_max_healths[RescueHandler.Instance.GetShieldLevel()]);
		o_healthBar.value = f_currHealth / f_maxHealth;
	}

	public void CloneHit()
	{
		// Raises speed while below the cap, so the last step can pass it; 4.9 plus 0.2 gives 5.1
		// with a max of 5.
		if (f_currGroundSpeed < f_maxGroundSpeed) { f_currGroundSpeed += f_groundSpeedIncrement; }
	}

	/// <summary>
	/// The shield blocks this damage; health at or below zero triggers Collided, and any running
	/// flash restarts from red.
	/// </summary>
	public void HitByClonedClone()
	{
		if (b_godMode || PowerupHandler.Instance.IsShield) { return; }

		f_currHealth -= f_cloneDamage;
		o_healthBar.value = f_currHealth / f_maxHealth;

		if (f_currHealth <= 0f) { Collided(false); }

		if (IsInvoking("HitColoring")) { CancelInvoke("HitColoring"); }

		o_baseSprite.color = new Color(1f, 0f, 0f, 1f);
		f_hitColorTimer = 0f;
		InvokeRepeating("HitColoring", 0.03f, 0.03f);
	}

	public void HitByClonedCloneEggBomb()
	{
		if (b_godMode || PowerupHandler.Instance.IsShield) { return; }

		f_currHealth -= f_eggDamage;
		o_healthBar.value = f_currHealth / f_maxHealth;

		if (f_currHealth <= 0f) { Collided(false); }

		if (IsInvoking("HitColoring")) { CancelInvoke("HitColoring"); }

		o_baseSprite.color = new Color(1f, 0f, 0f, 1f);
		f_hitColorTimer = 0f;
		InvokeRepeating("HitColoring", 0.03f, 0.03f);
		as_eggHit.Play();
	}

	public void HitByBossEggBomb()
	{
		if (b_godMode || PowerupHandler.Instance.IsShield) { return; }

		f_currHealth -= Boss.Instance.BossEggDamage;
		o_healthBar.value = f_currHealth / f_maxHealth;

		if (f_currHealth <= 0f) { Collided(false); }

		if (IsInvoking("HitColoring")) { CancelInvoke("HitColoring"); }

		o_baseSprite.color = new Color(1f, 0f, 0f, 1f);
		f_hitColorTimer = 0f;
		InvokeRepeating("HitColoring", 0.03f, 0.03f);
		as_eggHit.Play();
	}

	/// <summary>
	/// Ignores the shield and kills at once, then flashes like the other hits.
	/// </summary>
	public void HitByBoss()
	{
		if (b_godMode) { return; }

		f_currHealth = 0f;
		o_healthBar.value = f_currHealth / f_maxHealth;
		
		Collided(false);

		if (IsInvoking("HitColoring")) { CancelInvoke("HitColoring"); }

		o_baseSprite.color = new Color(1f, 0f, 0f, 1f);
		f_hitColorTimer = 0f;
		InvokeRepeating("HitColoring", 0.03f, 0.03f);
	}

	/// <summary>
	/// Every 0.03 s the timer rises by 0.03 times the speed; at the default 3 that is 0.09 per
	/// tick, so white returns after 12 ticks.
	/// </summary>
	void HitColoring()
	{
		f_hitColorTimer += 0.03f * f_hitColorSpeed;

		if (f_hitColorTimer >= 1f)
		{
			f_hitColorTimer = 1f;
			CancelInvoke("HitColoring");
		}

		o_baseSprite.color = new Color(1f, f_hitColorTimer, f_hitColorTimer, 1f);
	}

	public void ReloadHealth()
	{
		f_currHealth = f_maxHealth;
		o_healthBar.value = f_currHealth / f_maxHealth;
	}
	#endregion

	#region raycast stuff

	/// <summary>
	/// Dispatches by GameObject name; the boss takes damage only while the latch is clear, and a
	/// powerup is picked up through its parent.
	/// </summary>
	void SwipeHit(RaycastHit hit)
	{
		Transform ot_hit = hit.transform;

		if (ot_hit.name == "ClonedClone") { ot_hit.GetComponent<ClonedClone>().Kill(); }
		else if (ot_hit.name == "EggBomb_clone") {
			ot_hit.GetComponent<EggBomb>().Kill();
			as_eggSwiped.Play();
		}
		else if (ot_hit.name == "EggBomb_boss")
		{
			ot_hit.GetComponent<EggBombBoss>().Kill();
			as_eggSwiped.Play();
		}
		else if (ot_hit.name == "BossCollider" && !b_bossHit)
		{
			b_bossHit = true;
			Boss.Instance.BossHit(f_bossDamage);
		}
		else if (ot_hit.name == "PU_Parent") { ot_hit.parent.GetComponent<Powerup>().Pickup(); }
	}

	#endregion

	#region obstacle creation

	/// <summary>
	/// Shuffles in place from the last index down; the int Range excludes its max, so len + 1 lets
	/// an element stay put.
	/// </summary>
	void FisherYates(List<float> ao_list)
	{
		int len = ao_list.Count;
		if (len == 0) { return; }
		while (--len > 0) {
			int rnd = Mathf.FloorToInt(UnityEngine.Random.Range(0, len + 1));
			float temp = ao_list[len];
			ao_list[len] = ao_list[rnd];
			ao_list[rnd] = temp;
		}
	}

	/// <summary>
	/// Spawns a random count, from min to max inclusive, of obstacles drawn at random from the idle
	/// pool, so the pool must hold that many. Spacing is a random gap from min to max distance
	/// after the previous obstacle.
	/// </summary>
	public void CreateObstacles(bool ab_init)
	{
		if (b_noObstacles) { return; }
		if (i_waveCounter < i_wavesToBoss)
		{
			int i_obstacles = UnityEngine.Random.Range(i_minObstacles, i_maxObstacles + 1);
			for (int i = 0; i < i_obstacles; i++)
			{
				int rnd = UnityEngine.Random.Range(0, l_obstacles_idle.Count);
				GameObject o = l_obstacles_idle[rnd].gameObject;
				l_obstacles_idle.RemoveAt(rnd);
				o.transform.parent = tr_obstacleParent;

				if (ab_init)
				{
					// On init the first obstacle goes to f_waveDistance.
					if (l_obstacles.Count == 0) { o.transform.localPosition = Vector3.right * f_waveDistance; }
					else { o.transform.localPosition = l_obstacles[l_obstacles.Count - 1].localPosition + Vector3.right * UnityEngine.Random.Range(f_obstacleMinDist, f_obstacleMaxDist); }
				}
				else {
					// When called from Update one old obstacle is still active, so a count of 1
					// marks the new wave's first obstacle.
					if (l_obstacles.Count == 1) { o.transform.localPosition = Vector3.right * f_waveDistance; }
					else { o.transform.localPosition = l_obstacles[l_obstacles.Count - 1].localPosition + Vector3.right * UnityEngine.Random.Range(f_obstacleMinDist, f_obstacleMaxDist); }
				}

				o.SetActive(true);

				l_obstacles.Add(o.transform);
			}

			i_waveCounter++;
			
			if (b_isBossFight) { b_isBossFight = false; }
		}
		else
		{
			// The counter is not raised here, so later calls keep sending the boss until
			// BossOffScreen resets it.
			Boss.Instance.CurrentState = BossState.MoveToScreen;
			b_isBossFight = true;
		}
	}

	/// <summary>
	/// Redraws until the height differs from the last one returned.
	/// </summary>
	public float GetObstacleHeight()
	{
		float f_height = GetHeight();

		// stops similar consecutive heights from being placed
		while (f_height == f_prevObstacleHeight) { f_height = GetHeight(); }

		f_prevObstacleHeight = f_height;

		return f_height;
	}

	/// <summary>
	/// When the list runs out it is reshuffled and entry 0 is returned with the counter left at 0,
	/// so the next call yields entry 0 again and GetObstacleHeight's redraw skips it.
	/// </summary>
	float GetHeight()
	{
		float f_height = 0f;
		if (i_obstacleHeightCounter < l_obstacleHeights.Count)
		{
			f_height = l_obstacleHeights[i_obstacleHeightCounter];

			i_obstacleHeightCounter++;
		}
		else
		{
			i_obstacleHeightCounter = 0;

			FisherYates(l_obstacleHeights);

			f_height = l_obstacleHeights[0];
		}

		return f_height;
	}

	public void AddDestination(Transform atr_value)
	{
		// The first destination starts a leg from the diver's position toward 2.5 above the
		// target, over their horizontal gap.
		if (l_destinations.Count == 0)
		{
			v_autoFrom = tr_diverParent.position;
			v_autoTo = new Vector3(v_autoFrom.x, atr_value.position.y + 2.5f, v_autoFrom.z);

			f_autoDist = atr_value.position.x - v_autoFrom.x;
		}

		l_destinations.Add(atr_value);
	}

	#endregion

	#region boss

	public bool IsBossFight { get { return b_isBossFight; } }

	/// <summary>
	/// Parks the boss, resets the wave count and starts a new wave.
	/// </summary>
	public void BossOffScreen()
	{
		tr_boss.localPosition = new Vector3(15f, 0f, 0f);
		i_waveCounter = 0;
		CreateObstacles(true);
	}

	#endregion

	public void PlayTapSound()
	{
		as_tap[UnityEngine.Random.Range(0, as_tap.Length)].Play();
	}
}
