/*
 * Reports play statistics to Flurry on Android using two game counters. The first counts games in
 * this session and is logged when the component is disabled. The second counts games since the
 * last purchase; it is persisted in PlayerPrefs so it survives restarts, and PurchaseMade logs it
 * and sets it to zero. GameEnd must be called once for each finished game to feed both counters.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlurryHandler : MonoBehaviour
{
    internal static FlurryHandler Instance;

    private int     i_gamesInSession;
    private int     i_gamesBeforePurchase;

    private void Awake()
	{
        Instance = this;
	}

    private void Start()
    {
        i_gamesInSession = 0;
  
        if(!PlayerPrefs.HasKey("GamesBeforePurchase"))PlayerPrefs.SetInt("GamesBeforePurchase", 0);
        i_gamesBeforePurchase = PlayerPrefs.GetInt("GamesBeforePurchase");

        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);
    }

    public void GameEnd()
    {
        i_gamesInSession++;
        i_gamesBeforePurchase++;

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("Points", GameMenu.Instance.Score + "");
        FlurryAndroid.logEvent("PointsInGame", parameters);
    }

    public void PurchaseMade()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add( "Games", i_gamesBeforePurchase + "" );
        FlurryAndroid.logEvent("GamesPlayedBeforePurchase", parameters);
        
        i_gamesBeforePurchase = 0;
        PlayerPrefs.SetInt("GamesBeforePurchase", 0);
    }

    public void DiedAtObstacle(string as_name)
    {
        // The event name is built from the enum member name, so obstacle Pipe gives
        // DiedAtObstacle_Pipe.
        LogSimpleEvent(FlurryEventType.DiedAtObstacle.ToString() + "_" + as_name);
    }

    public void LogSimpleEvent(FlurryEventType aen_type)
    {
        LogSimpleEvent(aen_type.ToString());
    }

    public void LogSimpleEvent(string as_name)
    {
        FlurryAndroid.logEvent(as_name);
    }

    private void OnDisable()
    {
        // Saving here keeps the purchase counter across sessions; without it, the games played
        // this session would be lost at restart.
        PlayerPrefs.SetInt("GamesBeforePurchase", i_gamesBeforePurchase);
        
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add( "Games", i_gamesInSession + "" );
        FlurryAndroid.logEvent("GamesInSession", parameters);
    }
}
