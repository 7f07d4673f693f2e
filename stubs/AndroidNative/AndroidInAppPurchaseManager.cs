// Stand-in for the Android Native plug-in's Google Play billing: the store lists the SKUs that
// AddProduct registered, priced from its own catalogue (as the store's console holds them); a
// purchase goes unpaid (fails) unless a test armed the next one to succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BillingResponseCodes
{
	public const int OK = 0;
	public const int USER_CANCELED = 1;
	public const int ITEM_NOT_OWNED = 8;
}

public class BillingResult
{
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public bool isSuccess
	{
		get { return response == BillingResponseCodes.OK; }
	}
}

public class GoogleProductTemplate
{
	public string SKU;
	public string Title;
	public string LocalizedPrice = "";
}

public class GooglePurchaseTemplate
{
	public string SKU;
	public string packageName;
}

public class AndroidInventory
{
	public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
	public List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;
	public static readonly List<string> Calls = new List<string>();
	static bool nextPurchasePaid;
	static readonly Dictionary<string, string> catalogue = new Dictionary<string, string> {
		{ "gems1", "$0.99" }, { "gems2", "$4.99" }, { "gems3", "$9.99" }, { "gems4", "$19.99" }, { "gems5", "$49.99" },
		{ "venice1", "$1.99" }, { "venice2", "$9.99" },
		{ "package1", "$0.99" }, { "package2", "$4.99" }, { "package3", "$9.99" }, { "package4", "$19.99" },
		{ "package5", "$29.99" }, { "package6", "$49.99" }, { "package7", "$69.99" }, { "package8", "$99.99" },
	};

	public AndroidInventory Inventory = new AndroidInventory();
	List<string> skus = new List<string>();

	static AndroidInAppPurchaseManager()
	{
		Engine.OnReset += () => {
			ActionBillingSetupFinished = null;
			ActionRetrieveProducsFinished = null;
			ActionProductPurchased = null;
			ActionProductConsumed = null;
			Calls.Clear();
			nextPurchasePaid = false;
		};
	}

	// Test: the next Purchase (one only) is paid and succeeds.
	public static void AllowNextPurchaseForTest()
	{
		nextPurchasePaid = true;
	}

	public void AddProduct(string SKU)
	{
		if (!skus.Contains(SKU))
			skus.Add(SKU);
	}

	public void LoadStore()
	{
		Calls.Add("LoadStore");
		// Billing setup always succeeds here. The answer is raised synchronously inside LoadStore,
		// not later from the store as on a device.
		Answer(ActionBillingSetupFinished, new BillingResult(BillingResponseCodes.OK, "Setup successful."));
	}

	public void RetrieveProducDetails()
	{
		Calls.Add("RetrieveProducDetails");
		Inventory.Products.Clear();
		foreach (string sku in skus)
			Inventory.Products.Add(new GoogleProductTemplate { SKU = sku, Title = sku, LocalizedPrice = catalogue[sku] });
		Answer(ActionRetrieveProducsFinished, new BillingResult(BillingResponseCodes.OK, "Inventory refresh done."));
	}

	public void Purchase(string SKU)
	{
		Calls.Add("Purchase " + SKU);
		if (!nextPurchasePaid) {
			// Unless AllowNextPurchaseForTest armed it, every purchase is reported as
			// USER_CANCELED and nothing is added to Inventory.
			Answer(ActionProductPurchased, new BillingResult(BillingResponseCodes.USER_CANCELED, "Payment not made."));
			return;
		}
		nextPurchasePaid = false;
		// The purchase carries only the SKU and a fixed package name, with none of the order id,
		// token or signature a real purchase has.
		GooglePurchaseTemplate p = new GooglePurchaseTemplate { SKU = SKU, packageName = "com.example.app" };
		Inventory.Purchases.Add(p);
		Answer(ActionProductPurchased, new BillingResult(BillingResponseCodes.OK, "Purchase successful.", p));
	}

	public void Consume(string SKU)
	{
		Calls.Add("Consume " + SKU);
		GooglePurchaseTemplate p = Inventory.Purchases.Find(x => x.SKU == SKU);
		if (p == null) {
			Answer(ActionProductConsumed, new BillingResult(BillingResponseCodes.ITEM_NOT_OWNED, "Item not owned."));
			return;
		}
		Inventory.Purchases.Remove(p);
		Answer(ActionProductConsumed, new BillingResult(BillingResponseCodes.OK, "Consumed.", p));
	}

	static void Answer(Action<BillingResult> action, BillingResult result)
	{
		if (action != null)
			action(result);
	}
}
