// Stand-in for Prime31's Google in-app billing plug-in. Every purchase is answered unpaid (the failed
// event); only a test's own call can set paysForTests, which nothing in a start, setting or host
// command reaches. Consumed products are logged.
using System;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public static class GoogleIAB
{
	internal static bool paysForTests;

	public static void init(string publicKey) { }

	public static void purchaseProduct(string sku)
	{
		Debug.Log("[Google billing] purchase " + sku);
		if (paysForTests) { GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = sku }); }
		else { GoogleIABManager.RaisePurchaseFailed("not paid: " + sku); }
	}

	public static void consumeProduct(string sku) { Debug.Log("[Google billing] consumed " + sku); }
}

public static class GoogleIABManager
{
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase) { if (purchaseSucceededEvent != null) { purchaseSucceededEvent(purchase); } }
	internal static void RaisePurchaseFailed(string error) { if (purchaseFailedEvent != null) { purchaseFailedEvent(error); } }
}
