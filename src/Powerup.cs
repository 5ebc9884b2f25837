/*
 * Drives one falling powerup: on Start it asks PowerupHandler for its type and shows the matching
 * chute and object, then each frame drifts left with the ground, sinks and swings. Pickup hides
 * the visuals, reports the type to PowerupHandler, plays sound and particles and destroys the
 * object after a delay. A powerup that falls below the screen is destroyed without reporting.
 */
using UnityEngine;

public class Powerup : MonoBehaviour
{
	private PowerupType en_type;
	private PowerupState en_state;

	private Transform tr_this;
	
	private Transform tr_objectParent;

	public GameObject[] go_chutes;

	public GameObject[] go_objects;

	public ParticleSystem ps_pickup;

	public float f_destroyLatency = 1f;

	private float f_timer;

	public float f_descendSpeed = 3f;

	public float f_rotation = 15f;


	private void Awake()
	{
		tr_this = transform;
		// The swing in Update rotates this shared parent, not the shown object itself.
		tr_objectParent = go_objects[0].transform.parent;
	}

	// Use this for initialization
	void Start ()
	{
		Init(PowerupHandler.Instance.GetPowerupType());
	}

	/// <summary>
	/// Inits the powerup by type. Called after spawn from handler
	/// </summary>
	/// <param name="aen_type">Powerup type.</param>
	public void Init(PowerupType aen_type)
	{
		en_state = PowerupState.Idle;
		en_type = aen_type;

		switch(en_type)
		{
		case PowerupType.Shield: go_chutes[0].SetActive(true);
			break;
		case PowerupType.HealthBox: go_chutes[0].SetActive(true);
			break;
		case PowerupType.CloneKiller: go_chutes[0].SetActive(true);
			break;
		case PowerupType.CloneCloner: go_chutes[1].SetActive(true);
			break;
		case PowerupType.EggCloner: go_chutes[1].SetActive(true);
			break;
		}

		// go_objects is indexed by the enum's integer value, so its order must follow PowerupType.
		go_objects[(int)en_type].SetActive(true);

		f_timer = 0;

		en_state = PowerupState.Descend;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// PAUSE GAME
		if(Global.b_gamePaused)
			return;

		// GAME OVER
		if(Game.Instance.DiverCollided)
			return;

		switch (en_state)
		{
		case PowerupState.Descend:
			
			tr_this.Translate(new Vector3(-Game.Instance.CurrentGroundSpeed, -f_descendSpeed * Game.Instance.GroundSpeedPercent, 0) * Time.deltaTime);
			
			f_timer += Time.deltaTime;

			// The angle is f_rotation·sin(6.28·0.3·t), so by default it sways between -15 and +15
			// degrees, one full swing about every 3.3 seconds.
			tr_objectParent.eulerAngles = new Vector3(0, 0, f_rotation * Mathf.Sin(6.28f * (f_timer * 0.3f)));

			if(tr_this.localPosition.y < -8)
			{
				en_state = PowerupState.None;
				Destroy(gameObject);
			}

			break;
		}
	}

	public void Pickup()
	{
		// IGNORE IF NOT DESCENDING
		if(en_state != PowerupState.Descend)
			return;

		go_chutes[0].SetActive(false);
		go_chutes[1].SetActive(false);

		go_objects[(int)en_type].SetActive(false);

		// Leaving Descend makes any further Pickup during the destroy delay return early, so the
		// type is reported once.
		en_state = PowerupState.Picked;

		PowerupHandler.Instance.PowerupCollected(en_type);

		audio.Play();
		ps_pickup.Play();
		
		Destroy(gameObject, f_destroyLatency);
	}



}
