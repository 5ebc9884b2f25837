/*
 * Runs the game-over panel each time it is enabled. It unlocks score-based achievements, lights
 * achievement icons from saved flags, saves a new high score and counts the clone total and score
 * up from zero with timed invokes. A coroutine can unlock and light more icons when the clone
 * count reaches set thresholds, and the continue and main buttons appear only after a short delay.
 * OnDisable cancels every pending invoke and hides the buttons again, so the next enable starts
 * fresh.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameOverPanel : MonoBehaviour 
{
	//CLONE SCORE
	public						UILabel											o_cloneScore;
	/// <summary>
	/// Runs from 0 to 1 as the fraction of the final count shown.
	/// </summary>
	private						float											f_cloneScoreTimer;
	
	
	//SCORE
	public						UILabel											o_score;
	public						UILabel											o_highScore;
	private						float											f_scoreTimer;
	
	
	//ACHIEVEMENTS
	public						UISprite[]										o_achievementIcons;
	public						Color											c_off;
	public						Color											c_on;
	
	
	//ToStore
	public						GameObject										go_mainBtn;
	public						GameObject										go_continueBtn;
	
	
	//MONETS
	public						GameObject										go_winStarsGenerator;
	
	
	//SFXs
	public						AudioSource										as_win;
	public						AudioSource										as_badge;
	public						AudioSource										as_minimum;
	public						AudioSource										as_gameOver;
	
	
	
	
	/// <summary>
	/// Shared by OnEnable and IsAchievementUnlocked; each sets it just before use.
	/// </summary>
	private						string											key;
	private						int												i_allGames;
	/// <summary>
	/// Thresholds for achievements 1 to 3, at indexes 0 to 2 in the same order as the icons.
	/// </summary>
	public						int[]											i_achievementValues;
	
	
	
	
	void OnEnable()
	{
		// Achievements 5 and 4 depend on ScoreHandler's score, not on the clone count.
		if(ScoreHandler.Instance.Score >= 100000 && !IsAchievementUnlocked(5))
		{
			GPGHandler.Instance.UnlockAchievement(5);
		}
		
		if(ScoreHandler.Instance.Score >= 1000000 && !IsAchievementUnlocked(4))
		{
			GPGHandler.Instance.UnlockAchievement(4);
		}
		
		
		// Every icon starts off and lights only from the saved flags, so colors from an earlier
		// showing do not stay.
		o_achievementIcons[0].color = c_off;
		o_achievementIcons[1].color = c_off;
		o_achievementIcons[2].color = c_off;
		
		if(IsAchievementUnlocked(1))
		{
			o_achievementIcons[0].color = c_on;
		}

		if(IsAchievementUnlocked(2))
		{
			o_achievementIcons[1].color = c_on;
		}

		if(IsAchievementUnlocked(3))
		{
			o_achievementIcons[2].color = c_on;
		}
		
		
		
		o_cloneScore.text = "0";
		o_score.text = "0";
		
		
		
		
		// A run with no clone points skips counting, saving and rewards and plays the game-over
		// sound instead.
		if(GameMenu.Instance.Score > 0)
		{
			
			
			f_cloneScoreTimer = 0;
			InvokeRepeating("CountCloneKilled", 0.03f, 0.03f);
			
			
			
			key = "highscore";
			
			int		savedScore = PlayerPrefs.GetInt(key);
			
			// Stores only a strictly higher score; the label then shows the saved best with dot
			// separators.
			if(ScoreHandler.Instance.Score > savedScore)
			{
				PlayerPrefs.SetInt(key, ScoreHandler.Instance.Score);
			}

			o_highScore.text = Global.BigNumber(PlayerPrefs.GetInt(key));

			GPGHandler.Instance.SendScore(ScoreHandler.Instance.Score);
			
			
			
			f_scoreTimer = 0;
			InvokeRepeating("CountScore", 0.50f, 0.03f);
			
			Invoke("StartGenerator", 1.00f);
			
			
			// Chests are checked only from 25 clone points.
			if(GameMenu.Instance.Score >= 25)
			{
				StartCoroutine(DisplayChests());
			}
			
			// Buttons appear 1.5 s after enable on a scoring run and 0.5 s otherwise.
			Invoke("Ready", 1.50f);
		}
		else
		{
			as_gameOver.Play();
			Invoke("Ready", 0.5f);
		}
		
		FlurryHandler.Instance.GameEnd();
	}
	
	private void Ready()
	{
		go_mainBtn.SetActive(true);
		go_continueBtn.SetActive(true);
		
		AppReviewHandler.Instance.ShowReviewDialog();
	}
	
	private void StartGenerator()
	{
		go_winStarsGenerator.SetActive(true);
		Invoke("StopGenerator", 1.0f);
		as_win.Play();
	}
	
	private void StopGenerator()
	{
		go_winStarsGenerator.SetActive(false);
	}
	
	
	
	private void CountCloneKilled()
	{
		// Runs every 0.03 s and adds 0.06 each time, so about 17 runs (0.5 s) reach 1. Example: 40
		// clones with the timer at 0.48 shows 19.
		o_cloneScore.text = Global.BigNumber(Mathf.RoundToInt(Convert.ToSingle(GameMenu.Instance.Score) * f_cloneScoreTimer));
		f_cloneScoreTimer += 0.06f;
		
		// The last run replaces the rounded fraction with the exact total.
		if(f_cloneScoreTimer >= 1.0f)
		{
			CancelInvoke("CountCloneKilled");
			o_cloneScore.text = GameMenu.Instance.Score.ToString();
			as_minimum.Play();
		}
	}
	
	private void CountScore()
	{
		// Same 0-to-1 ramp as the clone count, started 0.5 s later.
		o_score.text = Global.BigNumber(Mathf.RoundToInt(Convert.ToSingle(ScoreHandler.Instance.Score) * f_scoreTimer));
		f_scoreTimer += 0.06f;
		
		if(f_scoreTimer >= 1.0f)
		{
			CancelInvoke("CountScore");
			o_score.text = Global.BigNumber(ScoreHandler.Instance.Score);
		}
	}
	
	/// <summary>
	/// Each threshold reached whose achievement is not yet saved gets unlocked and its icon lit;
	/// the second and third wait 0.35 s between unlocking and lighting.
	/// </summary>
	IEnumerator DisplayChests()
	{
		yield return new WaitForSeconds(0.15f);
		if(GameMenu.Instance.Score >= i_achievementValues[0] && !IsAchievementUnlocked(1))
		{
			GPGHandler.Instance.UnlockAchievement(1);
			o_achievementIcons[0].color = c_on;
			as_badge.Play();
		}
		
		if(GameMenu.Instance.Score >= i_achievementValues[1] && !IsAchievementUnlocked(2))
		{
			GPGHandler.Instance.UnlockAchievement(2);
			yield return new WaitForSeconds(0.35f);
			o_achievementIcons[1].color = c_on;
			as_badge.Play();
		}
		
		if(GameMenu.Instance.Score >= i_achievementValues[2] && !IsAchievementUnlocked(3))
		{
			GPGHandler.Instance.UnlockAchievement(3);
			yield return new WaitForSeconds(0.35f);
			o_achievementIcons[2].color = c_on;
			as_badge.Play();
		}
	}
	
	void OnDisable()
	{
		// Invokes are cancelled by name, so a panel closed mid-count stops updating its labels.
		CancelInvoke("CountCloneKilled");
		CancelInvoke("CountScore");
		CancelInvoke("StartGenerator");
		CancelInvoke("StopGenerator");
		CancelInvoke("Ready");
		
		go_mainBtn.SetActive(false);
		go_continueBtn.SetActive(false);
		
		go_winStarsGenerator.SetActive(false);
		
		if(as_win != null && as_win.isPlaying)
		{
			as_win.Stop();
		}
		
		if(as_gameOver != null && as_gameOver.isPlaying)
		{
			as_gameOver.Stop();
		}
	}
	
	
	
	
	/// <summary>
	/// Only the key's presence counts, and an id outside 1 to 5 returns false. Overwrites the
	/// shared key field.
	/// </summary>
	private bool IsAchievementUnlocked(int ai_ID)
	{
		bool	unlocked = false;
		
		switch(ai_ID)
		{
		case 1:
			key = "Achievement01_earned";
			unlocked = PlayerPrefs.HasKey(key);
			break;
		case 2:
			key = "Achievement02_earned";
			unlocked = PlayerPrefs.HasKey(key);
			break;
		case 3:
			key = "Achievement03_earned";
			unlocked = PlayerPrefs.HasKey(key);
			break;
		case 4:
			key = "Achievement04_earned";
			unlocked = PlayerPrefs.HasKey(key);
			break;
		case 5:
			key = "Achievement05_earned";
			unlocked = PlayerPrefs.HasKey(key);
			break;
		}
		
		return unlocked;
	}
}
