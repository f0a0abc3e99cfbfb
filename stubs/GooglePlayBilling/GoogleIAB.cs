// Stand-in for the Google Play in-app billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
// No store is there: inventory queries and purchases fail, so no purchase ever completes (unpaid).
using System;
using System.Collections.Generic;

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased, Canceled, Refunded }

	public string packageName;
	public string orderId;
	public string productId;
	public string developerPayload;
	public string type;
	public long purchaseTime;
	public GooglePurchaseState purchaseState;
	public string purchaseToken;
	public string signature;
	public string originalJson;
}

public class GoogleSkuInfo
{
	public string title;
	public string price;
	public string productId;
	public string priceCurrencyCode;
}

public static class GoogleIABManager
{
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void QueryFailed(string error)
	{
		if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
	}

	internal static void PurchaseFailed(string error, int response)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error, response);
	}

	internal static void ConsumeFailed(string error)
	{
		if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}

public static class GoogleIAB
{
	// BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE
	const int BillingUnavailable = 3;

	public static void queryInventory(string[] skus)
	{
		// The plugin asks Google Play and answers later through GoogleIABManager's events; this
		// stub raises queryInventoryFailedEvent at once, so its handlers run before queryInventory
		// returns.
		GoogleIABManager.QueryFailed("billing unavailable");
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		GoogleIABManager.PurchaseFailed("billing unavailable: " + sku, BillingUnavailable);
	}

	public static void consumeProduct(string sku)
	{
		GoogleIABManager.ConsumeFailed("billing unavailable: " + sku);
	}
}
