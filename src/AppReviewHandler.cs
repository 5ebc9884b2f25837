/*
 * Decides when to ask the player for a store review and stores the answer in PlayerPrefs for each
 * bundle version. Start seeds the keys, and ShowReviewDialog gates the request on rating state,
 * score and a call counter. Three plugin events, subscribed in OnEnable, write the player's choice
 * back so that later calls stay silent.
 */
using UnityEngine;

public class AppReviewHandler : MonoBehaviour
{
    internal static AppReviewHandler Instance;
    /// <summary>
    /// Scratch holder for the PlayerPrefs key of the current step; every method reassigns it before
    /// use.
    /// </summary>
    private string           key;
    public string            s_bundleVersion = "1.0";
    public int i_checks = 5,
                            i_targetScore = 8;

    private string s_title   = string.Empty,
                   s_message = string.Empty;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        key = "RateCount";
        if(!PlayerPrefs.HasKey(key)) PlayerPrefs.SetInt(key, 0);

        key = "VersionRated_" + s_bundleVersion;
        // A version seen for the first time gets rating state 0 and a zeroed counter, so each new
        // version is asked again.
        if(!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, 0);               // reset if player downloaded a new version
            key = "RateCount";
            PlayerPrefs.SetInt(key, 0);
        }
    }

    public void ShowReviewDialog()
    {
        // check review version
        key = "VersionRated_" + s_bundleVersion;
        // State 1 (market opened) or 2 (don't ask again) stops here; only 0 continues.
        if(PlayerPrefs.GetInt(key) != 0) return;
        
        // check score
        if(GameMenu.Instance.Score < i_targetScore) return;

        // update and check count
        key = "RateCount";
        int i_count = PlayerPrefs.GetInt(key);
        // With i_checks 5, qualifying calls one to four only raise the count; the fifth reaches 5,
        // resets it to 0 and shows the dialog.
        PlayerPrefs.SetInt(key, ++i_count);
        if(i_count >= i_checks) PlayerPrefs.SetInt(key, 0);
        else return;

        ShowDialog();
    }

    private void OnEnable()
    {
        // Handlers are added here and removed in OnDisable, so a disabled object receives no
        // plugin callbacks.
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent += askForReviewWillOpenMarketEvent;
        EtceteraAndroidManager.askForReviewRemindMeLaterEvent  += askForReviewRemindMeLaterEvent;
        EtceteraAndroidManager.askForReviewDontAskAgainEvent   += askForReviewDontAskAgainEvent;
    }
    
    
    private void OnDisable()
    {
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= askForReviewWillOpenMarketEvent;
        EtceteraAndroidManager.askForReviewRemindMeLaterEvent  -= askForReviewRemindMeLaterEvent;
        EtceteraAndroidManager.askForReviewDontAskAgainEvent   -= askForReviewDontAskAgainEvent;
    }

    private void ShowDialog()
    {
        s_title   = "Rate App";
        s_message = "I hope you like our game! We are indies, and we have spent siginificant amount of time to develop it. Please help us and rate it in the App Store! Thank you! Sam";
        EtceteraAndroid.askForReviewNow(s_title, s_message, false);
    }
    
    private void askForReviewWillOpenMarketEvent()
    {
        Debug.Log("AR -- open market");

        key = "VersionRated_" + s_bundleVersion;
        PlayerPrefs.SetInt(key, 1);

        RescueHandler.Instance.AddRescue((int)RescueHandler.Process.ReviewUs);
    }
    
    private void askForReviewRemindMeLaterEvent()
    {
        // The state stays at 0, so the dialog returns after another i_checks qualifying calls.
        Debug.Log("AR -- remind later");
    }
    
    private void askForReviewDontAskAgainEvent()
    {
        Debug.Log("AR -- don't ask again");

        key = "VersionRated_" + s_bundleVersion;
        PlayerPrefs.SetInt(key, 2);
    }
}
