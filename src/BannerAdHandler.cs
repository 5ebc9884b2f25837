/*
 * Shows an AdMob medium-rectangle banner at the bottom right unless a NoAds key exists in
 * PlayerPrefs. Start initialises the plugin and loads the banner, and other code can recreate or
 * destroy it later.
 */
using UnityEngine;

public class BannerAdHandler : MonoBehaviour
{
    internal static BannerAdHandler Instance;

	private void Awake ()
	{
        Instance = this;
	}

	private void Start ()
	{
        if(PlayerPrefs.HasKey("NoAds")) return;

        AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");

        LoadBannerAd();
	}

    public void LoadBannerAd()
    {
        if(PlayerPrefs.HasKey("NoAds")) return;
        
        AdMobAndroid.createBanner("YOUR_ADMOB_BANNER_UNIT_ID", AdMobAndroidAd.MediumRectangle, AdMobAdPlacement.BottomRight);
    }

    public void RemoveBannerAd()
    {
        AdMobAndroid.destroyBanner();
    }
}
