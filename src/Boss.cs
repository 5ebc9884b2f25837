/*
 * Runs the boss's appearance cycle: setting CurrentState to MoveToScreen raises the level and
 * refills health, then Update slides the boss in, holds it for f_onScreenTime, slides it out past
 * x -15 and reports BossOffScreen to Game. In those three states its height follows a sine wave
 * and egg bursts come from repeated FireEgg calls. BossHit lowers health, updates the bar and
 * phase objects, and at zero starts a timed death scene that also ends in BossOffScreen.
 */
using UnityEngine;


public class Boss : MonoBehaviour
{
	internal static Boss Instance;

	Transform tr_this;

    public float f_onScreenTime = 10f;
    public float f_deathSceneTime = 5f;
	public float f_maxHealth = 10f;
	public float f_moveSpeed = 3f;
	public float f_sinSpeed = 3f;
    public float f_onScreenPos = 6.5f;
	public float f_amplitude = 3f;
	public int i_eggBombs = 3;
	public float f_eggBombInterval = 2f;
	public float f_eggBombIntensity = 0.3f;
	public int i_baseEggCount = 3;
	public float f_healthIncrement = 1f;
	public float f_baseEggDamage = 20f;
	public float f_eggDamageIncrement = 5f;
	public float f_minSize = 0.4f;
	public float f_maxSize = 1.4f;
	public float f_sizeIncrement = 0.1f;
	public float f_healthBarMinPos = -0.75f;
	public float f_healthBarPosInc = -0.075f;

	BossState en_state;

	public BossState CurrentState
	{
		get
		{
			return en_state;
		}
		set
		{
			en_state = value;

			// Only entering MoveToScreen resets anything; other states just store the value.
			if (en_state == BossState.MoveToScreen)
			{
				f_sinTimer = 0f;
				// Raised first, so this appearance's health matches the level that its hits divide
				// by; the setter also resizes the boss and moves its health bar.
				BossLevel++;

				// With the defaults (10 + level × 1), a level-2 appearance starts with 12 health.
				f_currHealth = f_maxHealth + i_bossLevel * f_healthIncrement;
				o_healthBar.value = 1f;
                o_healthBar.transform.parent.gameObject.SetActive(true);
				SetPhase();

				// The first egg burst comes f_eggBombInterval seconds after the boss starts
				// entering.
				f_eggBombTimer = f_eggBombInterval;

				CancelInvoke("FireEgg");
				i_eggsFired = 0;
			}
		}
	}

	float f_timer;

	public GameObject[] go_phases;
	int i_currPhase;

	float f_currHealth;
	public UIProgressBar o_healthBar;

	float f_sinTimer;
	Vector3 v_pos;

	public GameObject go_eggBombPrefab;

	float f_eggBombTimer;
	int i_eggsFired;

	public ParticleSystem ps_death;
	public ParticleSystem ps_hit;
	public ParticleSystem ps_hit2;

	public AudioClip ac_death;
	public AudioClip ac_hit;

    int i_bossLevel;
    public int BossLevel
    {
        get
        {
            return i_bossLevel;
        }
        set
        {
			i_bossLevel = value;

			// Size grows 0.1 per level from 0.4 and is capped at 1.4; level 3 gives scale 0.7.
			tr_resize.localScale = Vector3.one * Mathf.Min(f_maxSize, f_minSize + i_bossLevel * f_sizeIncrement);
			// The bar drops 0.075 per level from -0.75, so level 2 puts it at y -0.9.
			tr_healthBarParent.localPosition = new Vector3(0f, f_healthBarMinPos + i_bossLevel * f_healthBarPosInc, 0f);
        }
    }

	public float BossEggDamage
	{
		get
		{
			return f_baseEggDamage + i_bossLevel * f_eggDamageIncrement;
		}
	}

	public Transform tr_resize;
	public Transform tr_healthBarParent;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		tr_this = transform;

		CurrentState = BossState.Idle;
		i_currPhase = 0;
        // Assigned to the field, not the property, so Start does not resize the boss or move its
        // bar.
        i_bossLevel = 0;
	}

    public void Reset()
    {
        // Goes through the setter, so size and bar position return to their level-0 values.
        BossLevel = 0;
    }

	void Update()
	{
		if (Global.b_gamePaused || Game.Instance.DiverCollided)
			return;

		switch (en_state)
		{
			case BossState.MoveToScreen:
				tr_this.Translate(Vector3.left * Time.deltaTime * f_moveSpeed);

				if (tr_this.localPosition.x <= f_onScreenPos)
				{
					f_timer = 0f;
					CurrentState = BossState.OnScreen;
				}
				break;
            
            case BossState.OnScreen:
                f_timer += Time.deltaTime;

                if (f_timer > f_onScreenTime)
                {
                    CurrentState = BossState.MoveOutScreen;
                }
                break;
            
            case BossState.MoveOutScreen:
				tr_this.Translate(Vector3.left * Time.deltaTime * f_moveSpeed);

				if (tr_this.localPosition.x <= -15f)
				{
					CurrentState = BossState.Idle;
					Game.Instance.BossOffScreen();
				}
				break;

			case BossState.DeathSceen:
				f_timer += Time.deltaTime;

				if (f_timer > f_deathSceneTime)
				{
					CurrentState = BossState.Idle;
					Game.Instance.BossOffScreen();
				}
				break;
		}

        if (en_state == BossState.MoveToScreen || en_state == BossState.OnScreen || en_state == BossState.MoveOutScreen)
        {
            f_sinTimer += Time.deltaTime;
            v_pos = tr_this.localPosition;
            // With the defaults the height swings ±3 with a period of about 2/3 s; the timer
            // restarts at each MoveToScreen.
            v_pos.y = f_amplitude * Mathf.Sin(3.14f * f_sinSpeed * f_sinTimer);
            tr_this.localPosition = v_pos;
        }

        if (en_state == BossState.MoveToScreen || en_state == BossState.OnScreen || en_state == BossState.MoveOutScreen)
        {
            f_eggBombTimer -= Time.deltaTime;

            if (f_eggBombTimer <= 0f)
            {
                // The gap before the next burst is at least this burst's length plus one second:
                // level 2 gives max(2, 5 × 0.3 + 1) = 2.5 s.
                f_eggBombTimer = Mathf.Max(f_eggBombInterval, (i_baseEggCount + i_bossLevel) * f_eggBombIntensity + 1f);

                i_eggsFired = 0;
                InvokeRepeating("FireEgg", f_eggBombIntensity, f_eggBombIntensity);
            }

        }


    }

	public void BossHit(float af_damage)
	{
		// Hits are ignored while idle or during the death scene.
		if (en_state != BossState.MoveToScreen && en_state != BossState.OnScreen && en_state != BossState.MoveOutScreen)
			return;

		// Clamping at zero lets the exact equality check below detect the kill.
		f_currHealth = Mathf.Max(f_currHealth - af_damage, 0f);
		o_healthBar.value = f_currHealth / (f_maxHealth + i_bossLevel * f_healthIncrement);

		ps_hit.Play();
		GameObject go_hitParticle = (GameObject)Instantiate(ps_hit2.gameObject);
		go_hitParticle.transform.parent = tr_this;
		go_hitParticle.transform.localPosition = Vector3.zero;

		audio.clip = ac_hit;
		audio.Play();

		SetPhase();

		if (f_currHealth == 0f)
		{
			o_healthBar.transform.parent.gameObject.SetActive(false);

			// Boss defeated
			f_timer = 0f;
			CurrentState = BossState.DeathSceen;

			ps_death.Play();
			audio.clip = ac_death;
			audio.Play();

			ScoreHandler.Instance.AddScore(ScoreHandler.Instance.i_bossScore);
		}
	}

	void FireEgg()
	{
		// A skipped call does not count toward the burst, so the burst resumes when play does.
		if (Global.b_gamePaused || Game.Instance.DiverCollided)
			return;

		GameObject go_egg = (GameObject)Instantiate(go_eggBombPrefab);
		go_egg.transform.position = tr_this.position + new Vector3(0f, 0f, -0.5f);

		i_eggsFired++;
		// Each burst fires i_baseEggCount + level eggs, spaced f_eggBombIntensity seconds apart.
		if (i_eggsFired >= (i_baseEggCount + i_bossLevel))
		{
			CancelInvoke("FireEgg");
		}
	}

	void SetPhase()
	{
		// Maps the health fraction to a phase index in fifths: full health gives 4 - (5 - 1) = 0,
		// half gives 4 - (3 - 1) = 2, zero gives 5.
		int i_target = 4 - (Mathf.CeilToInt(f_currHealth / (f_maxHealth + i_bossLevel * f_healthIncrement) / 0.2f) - 1);
		if (i_currPhase != i_target)
		{
			i_currPhase = i_target;

			for (int i = 0; i < go_phases.Length; i++)
			{
				if (i == i_currPhase)
				{
					go_phases[i].SetActive(true);
				}
				else
				{
					go_phases[i].SetActive(false);
				}
			}
		}
	}
}
