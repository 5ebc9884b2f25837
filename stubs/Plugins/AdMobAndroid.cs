// Stand-in for Prime31's AdMob plug-in for Android: a banner is shown or not, an interstitial becomes
// ready when requested and is used up when displayed. What a device would show is logged.
using UnityEngine;

public enum AdMobAndroidAd { MediumRectangle }

public enum AdMobAdPlacement { BottomRight }

public static class AdMobAndroid
{
	private static bool b_interstitialReady;

	public static bool BannerShown { get; private set; }
	public static int InterstitialsShown { get; private set; }

	public static void init(string publisherId) { Debug.Log("[AdMob] init " + publisherId); }

	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		BannerShown = true;
		Debug.Log("[AdMob] banner shown: " + type + ", " + placement);
	}

	public static void destroyBanner()
	{
		BannerShown = false;
		Debug.Log("[AdMob] banner removed");
	}

	public static void requestInterstital(string adUnitId) { b_interstitialReady = true; }

	public static bool isInterstitalReady() { return b_interstitialReady; }

	public static void displayInterstital()
	{
		if (!b_interstitialReady) { return; }
		b_interstitialReady = false;
		InterstitialsShown++;
		Debug.Log("[AdMob] interstitial shown");
	}
}
