/*
 * Keeps the rescue count and six shield-level counters in PlayerPrefs and shows the rescue count
 * on three labels. Awake seeds defaults on first run. RescueIAP adds to both the rescue count and
 * one level counter. UseRescue spends one rescue and takes one from the highest level that still
 * has any, the level GetShieldLevel reports.
 */
using UnityEngine;

public class RescueHandler : MonoBehaviour
{
	internal static RescueHandler Instance;

	/// <summary>
	/// Rescues given for each process; AppReviewHandler adds ReviewUs for a review.
	/// </summary>
	public enum Process
	{
		ReviewUs = 3
	}

	/// <summary>
	/// Shared holder for PlayerPrefs keys, rewritten before each use.
	/// </summary>
	private string key;

	private int i_amount;
	public int RescueAmount
	{
		get { return i_amount; }
	}


	public UILabel o_ingame;
	public UILabel o_gameOver;
	public UILabel o_rescue;

	private void Awake ()
	{
		Instance = this;

		// INIT RESCUE DATA
		key = "RescueAmount";

		// A first run starts with 3 rescues.
		if (!PlayerPrefs.HasKey(key))
			PlayerPrefs.SetInt(key, 3);

		i_amount = PlayerPrefs.GetInt(key);

		// INIT SHIELD LEVEL DATA
		key = "ShieldLvl1";

		// The presence of ShieldLvl1 stands for all six keys, ShieldLvl1 to ShieldLvl6, which are
		// created together at 0.
		if(!PlayerPrefs.HasKey(key))
		{
			for(int i = 1; i < 7; i++)
			{
				key = "ShieldLvl" + i;
				PlayerPrefs.SetInt(key, 0);
			}
		}

		UpdateLabels();
	}
	
	public void AddRescue(int ai_add)
	{
		i_amount += ai_add;

		key = "RescueAmount";
		PlayerPrefs.SetInt(key, i_amount);

		UpdateLabels();
	}

	public void UseRescue()
	{
		if(i_amount > 0)
		{
			i_amount--;

			key = "RescueAmount";
			PlayerPrefs.SetInt(key, i_amount);

			UpdateLabels();

			// FIND HIGHEST SHIELD AMOUNT AND DECREMENT IT
			for(int i = 6; i > 0; i--)
			{
				key = "ShieldLvl" + i;

				// The scan runs from level 6 down and takes one from the first positive counter,
				// so higher levels are used first.
				if(PlayerPrefs.GetInt(key) > 0)
				{
					int i_value = PlayerPrefs.GetInt(key) - 1;

					PlayerPrefs.SetInt(key, i_value);
					break;
				}
			}
		}
		else
			Debug.LogWarning("Not enough rescue stuff!");
	}

	public void UpdateLabels()
	{
		o_ingame.text = i_amount.ToString();
		o_gameOver.text = i_amount.ToString();
		o_rescue.text = i_amount.ToString();
	}

	public void RescueIAP(int ai_id)
	{
		// Ids 1 to 6 each add the same amount to the rescues and to their level's counter; any
		// other id does nothing.
		switch(ai_id)
		{
		case 1: AddRescue(10);
				key = "ShieldLvl1";
				int i_value = PlayerPrefs.GetInt(key) + 10;
				PlayerPrefs.SetInt(key, i_value);
			break;

		case 2: AddRescue(30); 
				key = "ShieldLvl2";
				i_value = PlayerPrefs.GetInt(key) + 30;
				PlayerPrefs.SetInt(key, i_value);
			break;

		case 3: AddRescue(70);
				key = "ShieldLvl3";
				i_value = PlayerPrefs.GetInt(key) + 70;
				PlayerPrefs.SetInt(key, i_value);
			break;

		case 4: AddRescue(150);
				key = "ShieldLvl4";
				i_value = PlayerPrefs.GetInt(key) + 150;
				PlayerPrefs.SetInt(key, i_value);
			break;

		case 5: AddRescue(499);
				key = "ShieldLvl5";
				i_value = PlayerPrefs.GetInt(key) + 499;
				PlayerPrefs.SetInt(key, i_value);
			break;

		case 6: AddRescue(999);
				key = "ShieldLvl6";
				i_value = PlayerPrefs.GetInt(key) + 999;
				PlayerPrefs.SetInt(key, i_value);
			break;
		}

	}

	/// <summary>
	/// Gets the current shield level.
	/// </summary>
	/// <returns>The shield level.</returns>
	public int GetShieldLevel()
	{
		int i_level = 0;

		// Returns the highest level with a positive count, or 0 when every counter is zero.
		for(int i = 6; i > 0; i--)
		{
			key = "ShieldLvl" + i;
						
			if(PlayerPrefs.GetInt(key) > 0)
			{
				i_level = i;
				break;
			}
		}

		return i_level;
	}



}
