// Stand-in for the Google Play plug-in's AndroidInAppPurchaseManager (Google Play billing). Setup
// and product retrieval succeed with an empty inventory. A purchase is unpaid (the player does not
// pay) unless a test has set testPays; then it is paid, with a receipt (order and signature) that
// the receipt server stand-in accepts, and can be consumed once. Answers come on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	// Set only by tests: purchases requested while it is true are paid.
	public static bool testPays = false;

	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	// Google Play Billing response codes.
	private const int RESULT_OK = 0;
	private const int RESULT_USER_CANCELED = 1;
	private const int RESULT_ITEM_NOT_OWNED = 8;

	private readonly List<GooglePurchaseTemplate> _paid = new List<GooglePurchaseTemplate>();
	// Order id -> signature of every paid purchase's receipt; the receipt server checks against it.
	private static readonly Dictionary<string, string> s_issued = new Dictionary<string, string>();
	private int _orderCount = 0;

	public AndroidInventory inventory { get; private set; } = new AndroidInventory();

	public void LoadStore()
	{
		Debug.Log("AndroidInAppPurchaseManager: LoadStore");
		Engine.NextFrame(() => ActionBillingSetupFinished?.Invoke(new BillingResult(RESULT_OK, "Setup successful.")));
	}

	public void RetrieveProducDetails()
	{
		Debug.Log("AndroidInAppPurchaseManager: RetrieveProducDetails");
		Engine.NextFrame(() =>
		{
			inventory = new AndroidInventory();
			ActionRetrieveProducsFinished?.Invoke(new BillingResult(RESULT_OK, "Inventory refresh done."));
		});
	}

	public void Purchase(string SKU)
	{
		Debug.Log("AndroidInAppPurchaseManager: Purchase " + SKU + (testPays ? " (paid)" : " (unpaid)"));
		bool pays = testPays;
		Engine.NextFrame(() =>
		{
			if (!pays)
			{
				ActionProductPurchased?.Invoke(new BillingResult(RESULT_USER_CANCELED, "User canceled."));
				return;
			}

			_orderCount++;
			string orderId = "GPA.LOCAL-" + _orderCount.ToString("0000");
			Hashtable json = new Hashtable();
			json["orderId"] = orderId;
			json["productId"] = SKU;
			json["purchaseState"] = 0;

			GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
			purchase.SKU = SKU;
			purchase.orderId = orderId;
			purchase.originalJson = easy.JSON.JsonEncode(json);
			purchase.signature = Guid.NewGuid().ToString("N");
			purchase.state = GooglePurchaseState.PURCHASED;
			_paid.Add(purchase);
			lock (s_issued)
				s_issued[orderId] = purchase.signature;

			ActionProductPurchased?.Invoke(new BillingResult(RESULT_OK, "Purchase successful.", purchase));
		});
	}

	/// <summary>The signature issued with the order's receipt; null for an order never paid.</summary>
	public static string IssuedSignature(string orderId)
	{
		lock (s_issued)
			return s_issued.TryGetValue(orderId, out string signature) ? signature : null;
	}

	public void Consume(string SKU)
	{
		Debug.Log("AndroidInAppPurchaseManager: Consume " + SKU);
		Engine.NextFrame(() =>
		{
			GooglePurchaseTemplate purchase = _paid.Find(p => p.SKU == SKU);
			if (purchase == null)
			{
				ActionProductConsumed?.Invoke(new BillingResult(RESULT_ITEM_NOT_OWNED, "Item not owned."));
				return;
			}
			_paid.Remove(purchase);
			ActionProductConsumed?.Invoke(new BillingResult(RESULT_OK, "Consume successful.", purchase));
		});
	}
}
