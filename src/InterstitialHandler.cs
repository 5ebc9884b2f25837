/*
 * Shows a full-screen ad on every i_limit-th call to ShowInterstitial, unless a NoAds key exists.
 * One call before the showing call, it asks Chartboost and AdMob to cache an ad. On the showing
 * call it prefers Chartboost, falls back to AdMob, and returns true only if an ad appeared.
 */
using UnityEngine;

public class InterstitialHandler : MonoBehaviour
{
    internal static InterstitialHandler Instance;

    private int i_counter;
    public int  i_limit;

    private string s_adUnitID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

    private void Awake()
    {
        Instance = this;
    }

    private void Start ()
	{
        i_counter = 0;

        Chartboost.init("YOUR_CHARTBOOST_APP_ID_A", "YOUR_CHARTBOOST_APP_SIGNATURE_A", "YOUR_CHARTBOOST_APP_ID_B", "YOUR_CHARTBOOST_APP_SIGNATURE_B", true);

	}

    public bool ShowInterstitial()
    {
        if(PlayerPrefs.HasKey("NoAds")) return false;

        i_counter++;

        // With i_limit 4, calls one and two do nothing, call three starts caching, and call four
        // resets the counter and shows an ad; if i_limit is 1, this branch never matches and no
        // caching happens.
        if(i_counter == (i_limit - 1))
        {
            if(!Chartboost.hasCachedInterstitial("default"))
            {
                Chartboost.cacheInterstitial("default");
            }

            if(!AdMobAndroid.isInterstitalReady())
            {
                AdMobAndroid.requestInterstital(s_adUnitID);
            }

            return false;
        }

        if(i_counter >= i_limit)
        {
            i_counter = 0;
            // The counter resets even when neither network has an ad ready, so a miss waits a full
            // cycle.
            if(Chartboost.hasCachedInterstitial("default"))
            {
                Chartboost.showInterstitial("default");
                return true;
            }
            else if(AdMobAndroid.isInterstitalReady())
            {
                AdMobAndroid.displayInterstital();
                return true;
            }
            else return false;
        }
        else
        {
            return false;
        }
    }
}
