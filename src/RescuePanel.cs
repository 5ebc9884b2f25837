/*
 * While shown, counts down from 3 once per second and ends the game through GameMenu when it
 * passes 0, four seconds after enabling; disabling stops it.
 */
using UnityEngine;

public class RescuePanel : MonoBehaviour
{
	public UILabel o_counter;

	private int i_counter;

	private void OnEnable()
	{
		i_counter = 3;
		o_counter.text = "3";

		InvokeRepeating("Countdown", 1f, 1f);
	}

	private void Countdown()
	{
		i_counter--;

		// GAME OVER
		if(i_counter < 0)
		{
			CancelInvoke("Countdown");
			GameMenu.Instance.BtnEndGame();
		}
		// UPDATE
		else
		{
			o_counter.text = i_counter.ToString();
		}
	}

	private void OnDisable()
	{
		if(IsInvoking("Countdown"))
			CancelInvoke("Countdown");
	}
}
