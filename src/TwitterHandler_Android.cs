/*
 * Tweets the player's score with a store link when the Twitter button is tapped. BtnTwitter checks
 * connectivity, stores Tweet as the pending action and calls CheckLogin. CheckLogin either acts at
 * once for a logged-in user or opens the login dialog, and the login events subscribed in OnEnable
 * then run or drop the pending action. After posting, a thank-you alert is scheduled and an
 * analytics event is logged.
 */
using UnityEngine;

public class TwitterHandler_Android : MonoBehaviour
{
    internal static TwitterHandler_Android Instance;

    /// <summary>
    /// Action waiting on login; loginFailed sets it to None so a later success posts nothing.
    /// </summary>
    private TwitterActions en_action;

    public enum TwitterActions
    {
        None,
        Tweet,
        FollowUs
    }

    private void Awake()
	{
        Instance = this;
	}

    private void Start ()
    {
        en_action = TwitterActions.None;
        TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
	}

    private void OnEnable()
    {
        TwitterManager.loginSucceededEvent  += loginSucceeded;
        TwitterManager.loginFailedEvent     += loginFailed;
	}

    private void OnDisable()
    {
        // Remove all event handlers
        TwitterManager.loginSucceededEvent  -= loginSucceeded;
        TwitterManager.loginFailedEvent     -= loginFailed;
    }

    #region login

    private void CheckLogin()
    {
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            // When offline neither branch runs, and the pending action stays set until a later
            // login event.
            if(TwitterAndroid.isLoggedIn()) PerformAction();
            else TwitterAndroid.showLoginDialog();
        }
    }

	private void loginSucceeded(string username)
	{
		Debug.Log("TW -- Successfully logged in to Twitter as: " + username);
        
        if(en_action != TwitterActions.None) PerformAction();
	}

	private void loginFailed(string error)
	{
       en_action = TwitterActions.None;
		Debug.Log("TW -- Twitter login failed: " + error );
	}

    #endregion
    #region Tweet, Status
    public void BtnTwitter()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.showAlert("No internet!", "It seems like you are not connected to the internet, please check your connection.", "Ok");
            return;
        }
        en_action = TwitterActions.Tweet;
        CheckLogin();
    }

    private void PerformAction()
    {
        switch(en_action)
        {
            case TwitterActions.Tweet :
            {
                TweetStatus();
                break;
            }
            default :
            {
                break;
            }
        }
    }

    private void TweetStatus()
    {
        TwitterAndroid.postStatusUpdate("Let's see who can destroy the highest number of clones? I've destroyed " + GameMenu.Instance.Score + " clone birds. Kill more! https://play.google.com/store/apps/details?id=com.selledex.clashofclones #bird #clone");
        Debug.Log("TW -- post");

        // The alert and the analytics event follow the call to postStatusUpdate straight away,
        // without waiting for a post result; Invoke locates the alert method by its name.
        Invoke("ShowRewardNotificationTweet", .5f);
        FlurryHandler.Instance.LogSimpleEvent(FlurryEventType.BeltEarnedViaTwitter);

    }
    private void ShowRewardNotificationTweet()
    {
        EtceteraAndroid.showAlert("Tweet sent!", "Thank you for tweeting about our game.", "Ok");
    }
    #endregion
}
