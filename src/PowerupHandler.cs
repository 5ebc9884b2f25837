/*
 * Spawns powerups on a random timer and applies their effects when collected. StartCountDown
 * starts a repeating 0.03-second tick that counts the timer down and instantiates the prefab at
 * zero. Each spawned Powerup takes its type from GetPowerupType, which deals from a shuffled list
 * of the five types, so each appears once before any repeats. PowerupCollected runs the shield
 * countdown, calls Game for health or raises one of three static events; StopCountdown halts
 * spawning and ends a running shield.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerupHandler : MonoBehaviour
{
	internal static PowerupHandler Instance;

	public delegate void SimpleDelegate();
	public static event SimpleDelegate onBombCollected;
	public static event SimpleDelegate onDuplicateClones;
	public static event SimpleDelegate onDuplicateEggs;

	public GameObject go_poweruPrefab;

	public float f_minSpawnTime = 5f;
	public float f_maxSpawnTime = 10f;

	private float f_spawnTimer;

	private List<PowerupType> l_powerupTypes;

	private float f_shieldTimer;
	public float f_shieldDuration;

	public GameObject go_shieldBar;
	public UISlider o_shieldBar;

	private bool b_isShield;




	private void Awake()
	{
		Instance = this;
	}


	// Use this for initialization
	void Start ()
	{
		BuildList();
	}

	private void SetSpawnTime()
	{
		// The float overload returns any value between the limits, so the defaults give a wait of
		// 5 to 10 seconds.
		f_spawnTimer = Random.Range(f_minSpawnTime, f_maxSpawnTime);
	}

	/// <summary>
	/// Work interval for spawning new powerups
	/// </summary>
	private void Actor()
	{

		// NEVER IN GAMEOVER
		if(Global.b_gamePaused || Game.Instance.DiverCollided || Game.Instance.IsBossFight)
			return;

		// This matches the InvokeRepeating interval, so the timer counts roughly in seconds;
		// paused, game-over and boss-fight ticks do not count.
		f_spawnTimer -= 0.03f;

		// GET NEW POWERUP
		if(f_spawnTimer <= 0)
		{
			Instantiate(go_poweruPrefab);
			SetSpawnTime();
		}
	}

	public void StartCountDown()
	{
		SetSpawnTime();

		if(IsInvoking("Actor"))
			CancelInvoke("Actor");
			
		InvokeRepeating("Actor", 0.03f, 0.03f);
	}

	public void StopCountdown()
	{
		CancelInvoke("Actor");
		if(IsInvoking("ShieldCountdown"))
		{
			CancelInvoke("ShieldCountdown");
			// The shield is cleared only if its countdown was running, which also hides the shield
			// bar through IsShield.
			IsShield = false;
		}

	}

	/// <summary>
	/// Randomly gets the type of the powerup from list.
	/// </summary>
	/// <returns>The powerup type.</returns>
	public PowerupType GetPowerupType()
	{
		
		// Once all five types have been dealt, a fresh shuffle is built.
		if(l_powerupTypes.Count == 0)
			BuildList();

		PowerupType powerupType = l_powerupTypes[0];
		l_powerupTypes.RemoveAt(0);

		return powerupType;
	}

	private void BuildList()
	{
		if(l_powerupTypes == null)
			l_powerupTypes = new List<PowerupType>();

		l_powerupTypes.Clear();

		l_powerupTypes.Add(PowerupType.CloneCloner);
		l_powerupTypes.Add(PowerupType.CloneKiller);
		l_powerupTypes.Add(PowerupType.EggCloner);
		l_powerupTypes.Add(PowerupType.HealthBox);
		l_powerupTypes.Add(PowerupType.Shield);

		FisherYates(l_powerupTypes);
	}

	/// <summary>
	/// Fisher Yates shuffle of List<PowerupType>.
	/// </summary>
	/// <param name="ao_list">List.</param>
	private void FisherYates(List<PowerupType> ao_list)
	{
		int i = ao_list.Count;

		if(i == 0)
			return;
	
		while (--i > 0)
		{
			// Integer Random.Range excludes the max, so j is in [0, i] and every order is equally
			// likely; for example i = 4 picks j from 0 to 4.
			int j = Mathf.FloorToInt(Random.Range(0, i + 1));

			PowerupType temp = ao_list[i];

			ao_list[i] = ao_list[j];
			ao_list[j] = temp;
		}
	}

	/// <summary>
	/// Sets shield active and shows or hides the shield powerup bar
	/// </summary>
	public bool IsShield
	{
		get { return b_isShield; }
		set { b_isShield = value;
			go_shieldBar.SetActive(b_isShield); }
	}

	public void PowerupCollected(PowerupType aen_type)
	{
		switch(aen_type)
		{
		case PowerupType.Shield: 
			// Collecting another shield restarts the countdown from full instead of adding time.
			if(IsInvoking("ShieldCountdown"))
				CancelInvoke("ShieldCountdown");

			o_shieldBar.value = 1;

			IsShield = true;
			f_shieldTimer = f_shieldDuration;
			InvokeRepeating("ShieldCountdown", 0.03f, 0.03f);
			break;

		case PowerupType.HealthBox:
			Game.Instance.HealthboxCollected();
			break;

		case PowerupType.CloneKiller: if(onBombCollected != null)
					onBombCollected();
				break;

		case PowerupType.CloneCloner:
				if(onDuplicateClones != null)
					onDuplicateClones();
				break;

		case PowerupType.EggCloner: if(onDuplicateEggs != null)
					onDuplicateEggs();
				break;
		}
	}

	private void ShieldCountdown()
	{
		// PAUSE GAME
		if(Global.b_gamePaused)
			return;

		// GAME OVER
		if(Game.Instance.DiverCollided)
			return;

		// The bar shows the fraction left before this tick's decrement; for example a duration of
		// 5 with 2.5 left shows 0.5.
		o_shieldBar.value = f_shieldTimer / f_shieldDuration;

		f_shieldTimer -= 0.03f;

		if(f_shieldTimer <= 0)
		{
			CancelInvoke("ShieldCountdown");

			IsShield = false;
		}
	}



}
