/*
 * Posts a score message with a store link and image to Facebook when the player taps the share
 * button. BtnFacebook stores the pending action in en_action and starts CheckLogin; if there is no
 * session it logs in, and the session and reauthorization events carry control on to PerformAction
 * once publish permission is granted. A PlayerPrefs flag records that publish permission was
 * granted, so later sessions skip the reauthorization dialog. After a successful post the
 * completion handler shows a thank-you alert and logs an analytics event.
 */
using UnityEngine;
using Prime31;

public class FacebookHandler_Android : MonoBehaviour
{
    internal static FacebookHandler_Android Instance;


    /// <summary>
    /// Cleared before each login so that only the first session-opened event after it is handled;
    /// later session events are ignored until the next login.
    /// </summary>
    private bool b_sessionOpened;
    /// <summary>
    /// Action waiting for login to finish; a failed login or reauthorization resets it to None so
    /// nothing is posted.
    /// </summary>
    private FacebookActions en_action;

    public enum FacebookActions
    {
        None,
        LikeUs,
        ShareInvite,
        SharePic
    }

    private void Awake()
	{
        Instance = this;
	}

	// Use this for initialization
	private void Start ()
	{
        en_action = FacebookActions.None;

        FacebookAndroid.init(true); // true for debug verbosity  
	}
	
	private void OnEnable()
	{
        FacebookManager.sessionOpenedEvent                  += sessionOpenedEvent;          // raised when the session is opened after authenticating via the dialog or via single sign on with Facebook's iOS/Android app
        FacebookManager.loginFailedEvent                    += loginFailedEvent;            // raised when the user fails to login
        FacebookManager.reauthorizationFailedEvent          += reauthorizationFailedEvent;  // raised when the reauthorization dialog fails
        FacebookManager.reauthorizationSucceededEvent       += reauthorizationSucceededEvent;  // raised when the reauthorization dialog succeeds
	}

	private void OnDisable()
	{
        // clean up events
        FacebookManager.sessionOpenedEvent              -= sessionOpenedEvent;
        FacebookManager.loginFailedEvent                -= loginFailedEvent;
        FacebookManager.reauthorizationFailedEvent      -= reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent   -= reauthorizationSucceededEvent;
    }

	#region method for login

	private void CheckLogin()
    {
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            // An already valid session posts at once, without the read-permission login or the
            // reauthorization steps.
            if(FacebookAndroid.isSessionValid()) PerformAction();
            else
            {
                b_sessionOpened = false;
                FacebookAndroid.loginWithReadPermissions(new string[] { "user_about_me", "email"});
            }
        }
	}
    
    private void sessionOpenedEvent()
	{
		Debug.Log("FB -- session opened");

        if(!b_sessionOpened)
        {
            b_sessionOpened = true;
            // Publish permission is requested only until reauthorization has succeeded once on
            // this device; after that the pending action runs straight away.
            if(!PlayerPrefs.HasKey("FBreauthorized"))
            {
                // reauthorize
                FacebookAndroid.reauthorizeWithPublishPermissions(new string[] { "publish_actions" }, FacebookSessionDefaultAudience.Everyone);
            }
            else
            {
                if(en_action != FacebookActions.None) PerformAction();
            }
        }
	}

    private void loginFailedEvent(P31Error error)
    {
        en_action = FacebookActions.None;
		Debug.Log("FB -- login failed: " + error);
    }

    #region re-authorization

    private void reauthorizationSucceededEvent()
	{
		Debug.Log("FB -- reauthorizationSucceededEvent");
        // Any value under this key counts as granted, because sessionOpenedEvent checks only that
        // the key exists.
        PlayerPrefs.SetInt("FBreauthorized", 1);

        if(en_action != FacebookActions.None) PerformAction();
	}


    private void reauthorizationFailedEvent(P31Error error)
    {
        en_action = FacebookActions.None;
		Debug.Log("FB -- reauthorizationFailedEvent: " + error);
    }
    #endregion

    #endregion




    #region Feed
    public void BtnFacebook()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.showAlert("No internet!", "It seems like you are not connected to the internet, please check your connection.", "Ok");
            return;
        }
        en_action = FacebookActions.ShareInvite;
        CheckLogin();
    }

    private void PerformAction()
    {
        switch(en_action)
        {
            case FacebookActions.ShareInvite :
            {
                // The message embeds the current score from GameMenu, and the result arrives
                // asynchronously in completionHandler.
                Facebook.instance.postMessageWithLinkAndLinkToImage("Let's see who can destroy the highest number of clones in this endless hunter game! I have destroyed " + GameMenu.Instance.Score + " clone birds. Can you kill more?",
                                                                    "https://play.google.com/store/apps/details?id=com.selledex.clashofclones", 
                                                                    "Clash of Clones", 
                                                                    "https://images.example/Clash_of_Clones.png",
                                                                    string.Empty, completionHandler);
                break;
            }
            default :
            {
                break;
            }
        }
    }

    void completionHandler(string error, object result)
	{
		// A non-null error means the post failed: it is logged, and no alert or analytics event
		// follows.
		if(error != null)
        {
			Debug.LogError("FB -- " + error);
            return;
        }
        
		// inspect the result object!
		Utils.logObject(result);

        // Invoke finds the method by its name, so renaming ShowRewardNotificationShareInvite
        // silently stops the alert, which appears half a second later.
        Invoke("ShowRewardNotificationShareInvite", .5f);
        FlurryHandler.Instance.LogSimpleEvent(FlurryEventType.BeltEarnedViaFacebook);
	}
    #endregion
    private void ShowRewardNotificationShareInvite()
    {
        EtceteraAndroid.showAlert("Post successful!", "Thank you for posting about our game!", "Ok");
    }
}
