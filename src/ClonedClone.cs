/*
 * Flying clone enemy driven by a string state: after Start it glides to a random spot, then bobs
 * in place, and once its world x is below 1009.5 it drops egg bombs at a ground-speed-dependent
 * rate. Kill, from a tap or the bomb powerup, scores and notifies GameMenu; Hit, from touching the
 * diver, does not; both make it fall out of view and switch off. While enabled it also answers the
 * duplicate-clones powerup by copying itself.
 */
using UnityEngine;


public class ClonedClone : MonoBehaviour
{
    public GameObject go_live;
    public GameObject go_dead;

    public float f_fallSpeed = 9.81f;

    Transform tr_this;
    /// <summary>
    /// Holds moveToBasePos, idle, dead or disabled; it is null until Start unless the clone was
    /// killed first.
    /// </summary>
    string s_state;

    public Color[] c_colors;
    public tk2dSprite o_tint;

    Vector3 v_destination;
    float f_moveTimer;
    float f_mySpeed;
    Vector3 v_cloneRotSpeed;

    public GameObject go_eggBombPrefab;
    public float f_minFiringTime = 4f;
    public float f_maxFiringTime = 2f;
    float f_firingTimer;
    bool b_firingStarted;

    public AudioClip ac_birth;
    public AudioClip[] ac_death;

    public GameObject go_swipeDeathParticlePrefab;
    public GameObject go_swipeDeathParticlePrefab2;
    public GameObject go_hitDeathParticlePrefab;


    void Awake()
    {
        tr_this = transform;

        // DiverCollider identifies contacts by this name, and it also drops the suffix Instantiate
        // adds to copies.
        name = "ClonedClone";
        b_firingStarted = false;

        o_tint.color = c_colors[Random.Range(0, c_colors.Length)];
    }

    void Start()
    {
        // Target is a random local point with x in [-3, -2] and y in [1, 6], keeping the current
        // z.
        v_destination = new Vector3(Random.Range(-3f, -2f), Random.Range(1f, 6f), tr_this.localPosition.z);
        f_mySpeed = Random.Range(0.75f, 1.25f);
        v_cloneRotSpeed = new Vector3(0f, 0f, Random.Range(120f, 260f));

        // A clone killed before its first frame stays dead.
        if (s_state != "dead")
            s_state = "moveToBasePos";

        audio.clip = ac_birth;
        audio.Play();
    }

    void Update()
    {
        if (s_state == "dead")
        {
            // Move down till out of screen
            f_moveTimer += Time.deltaTime * f_fallSpeed;

            // f_moveTimer grows by f_fallSpeed each second and is used as the fall speed, so the
            // drop accelerates.
            tr_this.localPosition += Vector3.down * Time.deltaTime * f_moveTimer;
            tr_this.Rotate(-v_cloneRotSpeed * Time.deltaTime);

            // Disabling the component stops Update and, through OnDisable, drops the powerup
            // subscriptions; the object itself stays.
            if (tr_this.localPosition.y < -50f)
            {
                s_state = "disabled";
                enabled = false;
            }
        }

        // The fall above runs before this check, so dead clones keep falling while paused.
        if (Global.b_gamePaused || Game.Instance.DiverCollided)
            return;

        if (s_state == "moveToBasePos")
        {
            tr_this.localPosition = Vector3.MoveTowards(tr_this.localPosition, v_destination, Time.deltaTime * 3f);

            // MoveTowards lands exactly on the target, so the equality test does end the approach.
            if (tr_this.localPosition == v_destination)
            {
                f_moveTimer = 0f;
                s_state = "idle";
            }
        }
        else if (s_state == "idle")
        {
            f_moveTimer += Time.deltaTime;
            // Idle bobbing is scaled by deltaTime, so its size is the same at any frame rate.
            tr_this.localPosition += 6f * Vector3.up * Mathf.Sin(5 * f_moveTimer) * f_mySpeed * Time.deltaTime;
            tr_this.localPosition += 1.8f * Vector3.left * Mathf.Sin(3 * f_moveTimer) * f_mySpeed * Time.deltaTime;
        }

        // Fire egg bombs
        if (s_state != "dead")
        {
            if (!b_firingStarted)
            {
                if (tr_this.position.x < 1009.5f)
                {
					b_firingStarted = true;
					// The first egg comes 0 to 1 s after firing starts.
					f_firingTimer = UnityEngine.Random.Range(0f, 1f);
                }
            }
            else
            {
                f_firingTimer -= Time.deltaTime;

                if (f_firingTimer < 0f)
                {
                    // Delay between eggs blends the two fields by ground speed: 0% gives
                    // f_minFiringTime (4 s), 100% gives f_maxFiringTime (2 s) with the defaults.
                    f_firingTimer = f_minFiringTime + (f_maxFiringTime - f_minFiringTime) * Game.Instance.GroundSpeedPercent;

                    GameObject go = (GameObject)Instantiate(go_eggBombPrefab);
                    go.transform.position = tr_this.position;
                }
            }
        }
        
    }

    public void Kill()
    {
        // Stops a second tap or bomb from scoring the same clone twice.
        if (s_state == "dead")
            return;

        GameObject go = (GameObject)Instantiate(go_swipeDeathParticlePrefab);
        go.transform.position = tr_this.position;

        GameObject go2 = (GameObject)Instantiate(go_swipeDeathParticlePrefab2);
        go2.transform.position = tr_this.position;

        GameMenu.Instance.ClonedCloneSwiped();

        FallDown();

        ScoreHandler.Instance.AddScore(ScoreHandler.Instance.i_clonedCloneScore);
    }

	void OnMouseDown()
	{
		if (Global.en_killType == KillType.Mouse)
		{
			Game.Instance.PlayTapSound();
			Kill();
		}
	}

    public void Hit()
    {
        if (s_state == "dead")
            return;

        GameObject go = (GameObject)Instantiate(go_hitDeathParticlePrefab);
        go.transform.position = tr_this.position;

        FallDown();
    }

    void FallDown()
    {
        go_live.SetActive(false);
        go_dead.SetActive(true);

        // Resets the timer that the dead state uses as fall speed.
        f_moveTimer = 0f;
        s_state = "dead";

        audio.clip = ac_death[Random.Range(0, ac_death.Length)];
        audio.Play();
    }

    void OnEnable()
    {
        PowerupHandler.onBombCollected += Kill;
        PowerupHandler.onDuplicateClones += Duplicate;
    }

    void OnDisable()
    {
        PowerupHandler.onBombCollected -= Kill;
        PowerupHandler.onDuplicateClones -= Duplicate;
    }

    void Duplicate()
    {
        // A dead clone is not copied: the copy's Start would set it moving and firing again.
        if (s_state == "dead")
            return;

        // The copy runs its own Awake and Start, so it gets a new tint, destination and speed.
        GameObject go = (GameObject)Instantiate(gameObject);
        // Same parent and local position, so the copy starts where this clone is.
        go.transform.parent = tr_this.parent;
        go.transform.localPosition = tr_this.localPosition;
    }
 }
