/*
 * Holds shared static state and helpers: the pause flag read by gameplay code, setup values,
 * number formatting, and the calls that start and clear a run across the game singletons.
 */
using UnityEngine;

public class Global : MonoBehaviour 
{
	public						static			bool							b_gamePaused									= false;
	
	public						static			bool							b_gameCenterAvailable;
	public						static			float							f_screenDiameter;
	public						static			PublisherType					en_publisher;
	public						static			ControlType						en_control;
	public						static			KillType						en_killType;

	public static void StartGame()
	{
		// Game setup runs before obstacle creation, then the power-up countdown starts.
		Game.Instance.Init();
		Game.Instance.CreateObstacles(true);
		PowerupHandler.Instance.StartCountDown();
	}
	
	
	public static void ClearGame()
	{
		GameMenu.Instance.Reset();
		Game.Instance.ResetTrack(false);
		ScoreHandler.Instance.Reset();
		Boss.Instance.Reset();
		PowerupHandler.Instance.StopCountdown();
	}
	
	public static string BigNumber(int ai_number)
	{
		return BigNumber(string.Empty + ai_number);
	}
	
	public static string BigNumber(float af_number)
	{
		return BigNumber(string.Empty + Mathf.RoundToInt(af_number));
	}
	
	/// <summary>
	/// Walks the digits from the end and inserts a dot after every third digit unless it is the
	/// first. Example: 1234567 becomes 1.234.567, and 123 stays 123.
	/// </summary>
	public static string BigNumber(string as_number)
	{
		string	str = string.Empty;
		int		numCounter = 0;
		int		charCounter = 0;
		
		while(charCounter < as_number.Length)
		{
			str = as_number.Substring(as_number.Length-1-charCounter, 1) + str;
			charCounter++;
			numCounter++;
			
			if(numCounter == 3 && charCounter != as_number.Length)
			{
				numCounter = 0;
				str = "." + str;
			}
		}
		
		return str;
	}
	
	
}
