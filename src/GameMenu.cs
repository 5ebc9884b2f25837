/*
 * Drives the game's menu screens through one scene-wide instance. Every screen change goes through
 * ChangeGUI, which maps a GameMenuState to a panel index, switches between the menu background and
 * the level camera, and shows that panel. Button handlers move between screens and call into the
 * game, rescue, store and ad singletons, while the paused flag in Global and the onGamePaused
 * event tell other code when play stops. The run's score counts up through CloneHit and
 * ClonedCloneSwiped, is cleared by Reset and is saved as a best score in PlayerPrefs when a run
 * ends. The buy location records whether the store was opened during a run or from the main menu,
 * and that decides where the store's buttons lead.
 */
using UnityEngine;
using System;

public class GameMenu : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, and other scripts reach the menu through it, so a second GameMenu would
	/// replace the first.
	/// </summary>
	internal					static			GameMenu						Instance;
	public						delegate		void							Toggler									(bool value);
	/// <summary>
	/// Raised with true on pause and false on resume; the null checks skip it when nothing has
	/// subscribed.
	/// </summary>
	public						static event	Toggler							onGamePaused;
	
	/// <summary>
	/// Ingame when the store or end-of-run flow was reached from a run, Main when the store was
	/// opened from the main menu; BtnEndGame and BtnStoreMessageOk branch on it.
	/// </summary>
	private																		BuyLocation						en_location;
	public						BuyLocation										CurrBuyLocation
	{
		get
		{
			return en_location;
		}
	}
	
	
	
	
	/// <summary>
	/// Scratch PlayerPrefs key shared by several methods; each one assigns it just before reading,
	/// so no value carries over between calls.
	/// </summary>
	private						string											key;
	
	public Camera cam_level;
	public Transform tr_topCollider;
	
	
	//SFXs
	public AudioSource as_btnClick;
	
	
	//UI
	public						UIPanelManager									o_panelManager;
	/// <summary>
	/// Panel index chosen by SetState and handed to the panel manager.
	/// </summary>
	private						int												i_activeID;
	
	
	//MainMenu
	public GameObject go_menuBG;
	
	
	//GUI state
	private						GameMenuState									en_state;
	public						GameMenuState									CurrentGameMenuState
	{
		get
		{
			return en_state;
		}
	}
	
	
	public						UILabel											o_fps;
	
	
	
	
	
	
	
	public						GameObject										go_musicOn;
	public						GameObject										go_musicOff;
	public						GameObject										go_music;
	
	
	
	
	
	/// <summary>
	/// Points for clones hit or swiped in the current run; Reset sets it back to zero.
	/// </summary>
	private						int												i_score;
	public						int												Score
	{
		get
		{
			return i_score;
		}
	}
	
	/// <summary>
	/// Set by SetupScores only when this run beat the saved best.
	/// </summary>
	private						bool											b_newRecord;
	public						bool											NewRecord
	{
		get
		{
			return b_newRecord;
		}
	}
	
	
	//InGame Panel
	public						UILabel											o_ingameScore;
	
	
	//GameOver Panel
	public						UILabel											o_gameOverBestScore;
	
	
	
	//SFXs
	public						AudioSource										as_cloneHit;
	
	
	
	//Rescue Panel
	public						UILabel											o_rescueScore;
	public						UILabel											o_rescueBest;
	
	
	//BuyRescue Panel
	public						UILabel											o_buyRescueScore;
	public						UILabel											o_buyRescueBest;
	public						UILabel[]										o_prices;
	
	
	//Store Panel
	public						UILabel											o_storeScore;
	public						UILabel											o_storeBest;
	
	
	//RemoveAds Panel
	public						UILabel											o_removeAds;
	
	
	
	
	
	
	void Awake()
	{
		Instance = this;
		
		// The game starts paused so nothing moves until BtnPlay clears the flag.
		Global.b_gamePaused = true;
		
		
		// Seeds both best values with zero so later GetInt reads find a stored entry.
		key = "BestScore";
		if(!PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt(key, 0);
		}

		key = "BestDistance";
		if(!PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt(key, 0);
		}
		
		// Short side divided by long side, so the ratio is at most 1 in either orientation.
		float	screenRatio;
		if(Screen.width < Screen.height)
		{
			screenRatio = Convert.ToSingle(Screen.width) / Convert.ToSingle(Screen.height);
		}
		else
		{
			screenRatio = Convert.ToSingle(Screen.height) / Convert.ToSingle(Screen.width);
		}

		// Example: 1080 by 1920 gives 0.5625 and picks the smallest size, 5.77; 768 by 1024 gives
		// 0.75 and picks 7.62. The top collider moves with each camera size.
		if(screenRatio >= 0.725f)
		{
			cam_level.orthographicSize = 7.62f;
			tr_topCollider.localPosition = new Vector3(0.0f, 7.252222f, 0.0f);
		}
		else if(screenRatio < 0.725f && screenRatio >= 0.65f)
		{
			cam_level.orthographicSize = 6.85f;
			tr_topCollider.localPosition = new Vector3(0.0f, 6.272995f, 0.0f);
		}
		else if(screenRatio < 0.65f)
		{
			cam_level.orthographicSize = 5.77f;
			tr_topCollider.localPosition = new Vector3(0.0f, 5.439259f, 0.0f);
		}
		
		// Only the key's presence is checked, not its value.
		if(PlayerPrefs.HasKey("NoAds"))
		{
			RemoveRemoveAdsText();
		}
	}
	
	void Start()
	{
		ChangeGUI(GameMenuState.Main);
		// Price labels read NA until store code writes real prices.
		StoreNotAvailable();
		SetupToggles();
	}
	
	/// <summary>
	/// SetState must run first because it sets the index that the panel manager shows.
	/// </summary>
	public void ChangeGUI(GameMenuState aen_state)
	{
		SetState(aen_state);
		o_panelManager.BringInImmediate(i_activeID);
	}
	
	/// <summary>
	/// Hides the panels and sets the state to None, so Escape no longer quits.
	/// </summary>
	public void DismissGUI()
	{
		o_panelManager.DismissImmediate();
		en_state = GameMenuState.None;
	}
	
	private void SetState(GameMenuState aen_state)
	{
		// A state missing from this switch leaves the previous panel index in place.
		switch(aen_state)
		{
		case GameMenuState.Main:
			i_activeID = 0;
			break;
			
		case GameMenuState.InGame:
			i_activeID = 1;
			break;
			
		case GameMenuState.Pause:
			i_activeID = 2;
			break;
			
		case GameMenuState.GameOver:
			i_activeID = 3;
			break;
			
		case GameMenuState.Rescue:
			i_activeID = 4;
			break;
			
		case GameMenuState.GetReady:
			i_activeID = 5;
			// Asks for an interstitial ad every time the get-ready screen opens.
			InterstitialHandler.Instance.ShowInterstitial();
			break;
		
		case GameMenuState.BuyRescue:
			i_activeID = 6;
			o_storeScore.text = i_score.ToString();
			key = "BestScore";
			o_storeBest.text = PlayerPrefs.GetInt(key).ToString();
			break;
			
		case GameMenuState.StoreMessage:
			i_activeID = 7;
			break;
			
		case GameMenuState.MultiStart:
			i_activeID = 8;
			break;
			
		case GameMenuState.MultiMessage:
			i_activeID = 9;
			break;
		
		case GameMenuState.More:
			i_activeID = 10;
			BannerAdHandler.Instance.RemoveBannerAd();
			break;
		}
		
		// Only the play screens show the level camera; every other screen shows the menu
		// background instead.
		if(aen_state == GameMenuState.InGame || aen_state == GameMenuState.Pause || aen_state == GameMenuState.GetReady)
		{
			go_menuBG.SetActive(false);
			cam_level.enabled = true;
		}
		else
		{
			go_menuBG.SetActive(true);
			cam_level.enabled = false;
		}
		
		// en_state still holds the previous state here, so the banner removed on entering More is
		// loaded again when leaving it.
		if(en_state == GameMenuState.More)
		{
			BannerAdHandler.Instance.LoadBannerAd();
		}
		
		en_state = aen_state;
	}
	
	private void BtnPlay()
	{
		as_btnClick.Play();
		
		// Resets the track, diver and power-up timer before the get-ready panel appears; the run
		// itself starts later, in BtnReallyStartGame.
		Game.Instance.ResetTrack(false);
		Game.Instance.ResetDiver();
		PowerupHandler.Instance.StopCountdown();
		
		ChangeGUI(GameMenuState.GetReady);
		
		Global.b_gamePaused = false;
	}
	
	/// <summary>
	/// Called by the get-ready swipe; marking the location Ingame makes the store and end buttons
	/// return to the run flow.
	/// </summary>
	public void BtnReallyStartGame()
	{
		as_btnClick.Play();
		
		en_location = BuyLocation.Ingame;
		
		Global.StartGame();
		
		ChangeGUI(GameMenuState.InGame);
	}
	
	private void BtnMore()
	{
		ChangeGUI(GameMenuState.More);
	}
	
	void Update()
	{
		if(Debug.isDebugBuild || Application.isEditor)
		{
			// Shows frames per second only in debug builds or the editor; a smoothed frame time of
			// 0.016 s shows 62.5.
			o_fps.text = (1/Time.smoothDeltaTime).ToString(".0");
		}
		
		// Escape quits only from the main menu.
		if(en_state == GameMenuState.Main && Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	
	
	/// <summary>
	/// A missing Music setting is created as on, so music plays on first launch.
	/// </summary>
	private void SetupToggles()
	{
		if(!PlayerPrefs.HasKey("Music"))
		{
			PlayerPrefs.SetString("Music", "on");
		}
		
		
		
		// Any stored value other than on counts as off.
		if(PlayerPrefs.GetString("Music") == "on")
		{
			go_musicOn.SetActive(true);
			go_musicOff.SetActive(false);
			go_music.SetActive(true);
			go_music.audio.Play();
		}
		else
		{
			go_musicOn.SetActive(false);
			go_musicOff.SetActive(true);
			go_music.SetActive(false);
		}
	}
	
	public void BtnMusicOn()
	{
		go_musicOn.SetActive(true);
		go_musicOff.SetActive(false);
		PlayerPrefs.SetString("Music", "on");
		go_music.SetActive(true);
		go_music.audio.Play();
	}
	
	public void BtnMusicOff()
	{
		go_musicOn.SetActive(false);
		go_musicOff.SetActive(true);
		PlayerPrefs.SetString("Music", "off");
		go_music.SetActive(false);
		go_music.audio.Pause();
	}
	
	
	
	/// <summary>
	/// Sets the paused flag before notifying listeners so they see the new value.
	/// </summary>
	private void BtnPauseGame()
	{
		as_btnClick.Play();
		Global.b_gamePaused = true;
		
		if(onGamePaused != null)
		{
			onGamePaused(true);
		}
		
		ChangeGUI(GameMenuState.Pause);
	}
	
	/// <summary>
	/// Waits two seconds, then offers a rescue if any remain, otherwise opens the buy screen.
	/// Invoke finds the method by its name string, so renaming ShowRescue or ShowBuyMoreRescue
	/// breaks this.
	/// </summary>
	public void DiverDead()
	{
		if(RescueHandler.Instance.RescueAmount > 0)
		{
			Invoke("ShowRescue", 2.0f);
		}
		else
		{
			Invoke("ShowBuyMoreRescue", 2.0f);
		}
	}
	
	
	
	/// <summary>
	/// Saves this run's score only if it is strictly higher than the best and always reports it to
	/// GPGHandler. Example: saved 12 and score 15 stores 15 and sets NewRecord; score 12 keeps 12
	/// with NewRecord false.
	/// </summary>
	private void SetupScores()
	{
		key = "BestScore";
		int		savedScore = PlayerPrefs.GetInt(key);
	
		b_newRecord = false;
	
		if(i_score > savedScore)
		{
			b_newRecord = true;
			savedScore = i_score;
			PlayerPrefs.SetInt(key, i_score);
		}

		GPGHandler.Instance.ScoreGained(i_score);
		
		o_gameOverBestScore.text = savedScore.ToString();
	}
	
	private void ShowGameOver()
	{
		ChangeGUI(GameMenuState.GameOver);
	}
	
	private void ShowRescue()
	{
		o_rescueScore.text = i_score.ToString();
		key = "BestScore";
		o_rescueBest.text = PlayerPrefs.GetInt(key).ToString();
		
		ChangeGUI(GameMenuState.Rescue);
	}
	
	private void ShowBuyMoreRescue()
	{
		o_buyRescueScore.text = i_score.ToString();
		key = "BestScore";
		o_buyRescueBest.text = PlayerPrefs.GetInt(key).ToString();
		
		// Marks the location Ingame so the store's OK and end buttons continue the run flow.
		en_location = BuyLocation.Ingame;
		
		ChangeGUI(GameMenuState.BuyRescue);
	}
	
	
	/// <summary>
	/// Both scoring paths add one point; only a direct hit plays the sound.
	/// </summary>
	public void CloneHit()
	{
		i_score++;
		o_ingameScore.text = i_score.ToString();
		as_cloneHit.Play();
	}
	
	public void ClonedCloneSwiped()
	{
		i_score++;
		o_ingameScore.text = i_score.ToString();
	}
	
	/// <summary>
	/// Clears only the score; the new-record flag keeps its last value.
	/// </summary>
	public void Reset()
	{
		i_score = 0;
		o_ingameScore.text = "0";
	}
	
	
	
	/// <summary>
	/// From a run it saves the best score and shows game over; from the main-menu store it only
	/// returns to the main menu.
	/// </summary>
	public void BtnEndGame()
	{
		as_btnClick.Play();
		if(en_location == BuyLocation.Ingame)
		{
			SetupScores();
			ShowGameOver();
		}
		else
		{
			ChangeGUI(GameMenuState.Main);
		}
	}
	
	/// <summary>
	/// Spends a rescue, revives the diver and returns to the play screen.
	/// </summary>
	private void BtnRescueUsed()
	{
		as_btnClick.Play();
		RescueHandler.Instance.UseRescue();
		Game.Instance.DiverSaved();
		ChangeGUI(GameMenuState.InGame);
	}
	
	
	/// <summary>
	/// Switches the panel first, then clears the paused flag and notifies listeners.
	/// </summary>
	private void BtnResumeGame()
	{
		as_btnClick.Play();
		ChangeGUI(GameMenuState.InGame);
		
		Global.b_gamePaused = false;
		
		if(onGamePaused != null)
		{
			onGamePaused(false);
		}
	}
	
	private void BtnQuitGame()
	{
		as_btnClick.Play();
		ChangeGUI(GameMenuState.Main);
	}
	
	
	public void StoreNotAvailable()
	{
		// Every price label gets NA; an empty array leaves nothing to change.
		for(int i=0 ; i<o_prices.Length ; i++)
		{
			o_prices[i].text = "NA";
		}
	}
	
	private void BtnMainMenuBuy()
	{
		as_btnClick.Play();
		// Location Main makes OK return to the store and end return to the main menu.
		en_location = BuyLocation.Main;
		ChangeGUI(GameMenuState.BuyRescue);
	}
	
	private void BtnBuyProduct01()
	{
		BuyProduct(1);
	}
	
	private void BtnBuyProduct02()
	{
		BuyProduct(2);
	}
	
	private void BtnBuyProduct03()
	{
		BuyProduct(3);
	}
	
	private void BtnBuyProduct04()
	{
		BuyProduct(4);
	}
	
	private void BtnBuyProduct05()
	{
		BuyProduct(5);
	}
	
	private void BtnBuyProduct06()
	{
		BuyProduct(6);
	}
	
	/// <summary>
	/// Product numbers 1 to 6 from the buttons go straight to the store handler.
	/// </summary>
	private void BuyProduct(int num)
	{
		StoreHandler_Google.Instance.BuyProduct(num);
	}
	
	private void BtnStoreMessageOk()
	{
		as_btnClick.Play();
		// During a run, a successful purchase spends a rescue and continues and any other result
		// ends the run; from the main menu it goes back to the store screen.
		if(en_location == BuyLocation.Ingame)
		{
			if(StoreHandler_Google.Instance.SuccessfulBuy)
			{
				BtnRescueUsed();
			}
			else
			{
				BtnEndGame();
			}
		}
		else
		{
			ChangeGUI(GameMenuState.BuyRescue);
		}
	}
	
	/// <summary>
	/// Opens an external store page in the browser.
	/// </summary>
	private void BtnAdDM()
	{
		Application.OpenURL("http://www.amazon.com/gp/mas/dl/android/com.example.divemaster");
	}
	
	private void BtnAdTreasure()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.dmtreasuremania");
	}
	
	private void BtnBacktoMain()
	{
		ChangeGUI(GameMenuState.Main);
	}
	
	private void BtnFacebookShare()
	{
		as_btnClick.Play();
		FacebookHandler_Android.Instance.BtnFacebook();
	}
	
	private void BtnWriteMail()
	{
		as_btnClick.Play();
		MailHandler_Android.Instance.BtnMail();
	}

	private void BtnTweet()
	{
		as_btnClick.Play();
		TwitterHandler_Android.Instance.BtnTwitter();
	}
	
	
	
	public void BtnGameCenter()
	{
		as_btnClick.Play();
		// Shows the leaderboards when signed in; otherwise it only starts sign-in.
		if(GPGHandler.Instance.b_authenticated)
		{
			PlayGameServices.showLeaderboards();
		}
		else
		{
			GPGHandler.Instance.Authenticate();
		}
	}



	/// <summary>
	/// Empties the ad-removal label; Awake calls this when the NoAds key exists.
	/// </summary>
	public void RemoveRemoveAdsText()
	{
		o_removeAds.text = string.Empty;
	}
}
