using UnityEngine;

/// <summary>
/// Plays a random clip from ac_sounds, once on enable and/or repeatedly at random intervals.
/// </summary>
public class RandomSoundPlayer : MonoBehaviour
{
	public AudioClip[] ac_sounds;

	public bool b_autoPlay;
	public bool b_oneShot;

	public float f_minInterval;
	public float f_maxInterval;

	private float f_timer;


	private void OnEnable()
	{
		if(b_oneShot)
			Play();
		// Play already loops when b_autoPlay is set, so the delayed start is only for the rest.
		else if(b_autoPlay)
		{
			f_timer = Random.Range(f_minInterval, f_maxInterval);

			InvokeRepeating("DelayPlay", 0.1f, 0.1f);
		}
	}

	private void DelayPlay()
	{
		// PAUSE GAME
		if(Global.b_gamePaused)
			return;

		// DelayPlay repeats every 0.1 s, so this subtracts elapsed seconds.
		f_timer -= 0.1f;

		if(f_timer <= 0)
		{
			CancelInvoke("DelayPlay");

			Play();
		}
	}

	public void Play()
	{
		int i_randomIndex = Random.Range(0, ac_sounds.Length);

		audio.clip = ac_sounds[i_randomIndex];
		audio.Play();

		// LOOP BETWEEN SOUNDS
		if(b_autoPlay)
			Invoke("Play", Random.Range(f_minInterval, f_maxInterval) + ac_sounds[i_randomIndex].length);
	}

	private void OnDisable()
	{
		if(IsInvoking("Play"))
			CancelInvoke("Play");

		if(IsInvoking("DelayPlay"))
			CancelInvoke("DelayPlay");
	}
}
