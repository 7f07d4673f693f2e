/*
 * Wraps the Android in-app purchase plugin behind static calls. init registers fifteen product
 * SKUs, subscribes static handlers to the purchase, consume and setup events, and starts the store
 * connection. Once setup succeeds, product details are fetched. UpdateStoreData then replays owned
 * purchases and copies localized prices into the game's shop data, after which isInited becomes
 * true. Consumable SKUs are consumed right after purchase and only rewarded in the consume
 * callback, while other SKUs are recorded as owned in purchasedItems. All state is static, so
 * callers use the class members rather than the component instance.
 */
using UnityEngine;


public class BillingManager : MonoBehaviour
{
    /// <summary>
    /// Store product ids. UpdateStoreData copies a store price only where a shop item's id equals a
    /// SKU returned by the store, so these strings and GameManager's item ids are compared as plain
    /// text.
    /// </summary>
    public const string GEMS1 = "gems1";
    public const string GEMS2 = "gems2";
    public const string GEMS3 = "gems3";
    public const string GEMS4 = "gems4";
    public const string GEMS5 = "gems5";
    public const string VENICE1 = "venice1";
    public const string VENICE2 = "venice2";
    public const string PACKAGE1 = "package1";
    public const string PACKAGE2 = "package2";
    public const string PACKAGE3 = "package3";
    public const string PACKAGE4 = "package4";
    public const string PACKAGE5 = "package5";
    public const string PACKAGE6 = "package6";
    public const string PACKAGE7 = "package7";
    public const string PACKAGE8 = "package8";

    /// <summary>
    /// Becomes true only after product details load successfully; it stays false if setup or
    /// retrieval fails.
    /// </summary>
    static bool _isInited = false;

    /// <summary>
    /// Guards init so products are added and handlers subscribed once; it is set at the end of
    /// init.
    /// </summary>
    static bool ListnersAdded = false;

    static BillingManager instance = null;
    public static BillingManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Lazily attaches the component to GameManager's object and keeps that object
                // alive across scene loads.
                instance = GameManager.Instance.gameObject.AddComponent<BillingManager>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    public static void init()
    {
        // A second call returns here, so a failed setup is not restarted by calling init again.
        if (ListnersAdded)
            return;
        // Registers every SKU with the plugin before the store connection starts at LoadStore.
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(GEMS1);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(GEMS2);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(GEMS3);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(GEMS4);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(GEMS5);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(VENICE1);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(VENICE2);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(PACKAGE1);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(PACKAGE2);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(PACKAGE3);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(PACKAGE4);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(PACKAGE5);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(PACKAGE6);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(PACKAGE7);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(PACKAGE8);

        // These are static events; the ListnersAdded guard keeps each handler from being added
        // twice, which would deliver each result twice.
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;

        // OnBillingConnected removes itself when it runs, so only the first setup result is
        // handled.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

        SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore();

        ListnersAdded = true;
    }

    /// <summary>
    /// Purchase results arrive asynchronously through OnProductPurchased.
    /// </summary>
    public static void Purchase(string SKU)
    {
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(SKU);
    }

    /// <summary>
    /// Consume results arrive through OnProductConsumed, which is where consumables are rewarded.
    /// </summary>
    public static void Consume(string SKU)
    {
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(SKU);
    }

    public static bool isInited
    {
        get
        {
            return _isInited;
        }
    }

    /// <summary>
    /// Consumable SKUs get no reward here; the grant waits for a successful consume callback.
    /// Non-consumable SKUs are added to purchasedItems and handed straight to SuccessConsume.
    /// </summary>
    static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        Debug.Log("OnProcessingPurchasedProduct   " + GameManager.Instance.IsConsumingItem(purchase.SKU) + " // " + purchase.SKU + " // " + purchase.packageName);
        if (GameManager.Instance.IsConsumingItem(purchase.SKU))
        {
            Consume(purchase.SKU);
        }
        else
        {
            GameManager.Instance.purchasedItems.Add(purchase.SKU);
            GameManager.Instance.SuccessConsume(purchase.SKU);
        }
    }

    static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
    {
        Debug.Log("OnProcessingConsumeProduct    " + purchase.SKU + "//" + purchase.packageName);
        // The two venice SKUs are granted through RewardShopItem; every other consumed SKU goes to
        // SuccessConsume.
        if (purchase.SKU == VENICE1 || purchase.SKU == VENICE2)
        {
            GameManager.Instance.RewardShopItem(purchase.SKU);
        }
        else
            GameManager.Instance.SuccessConsume(purchase.SKU);
    }

    /// <summary>
    /// A failed purchase shows the localized fail_buy_shop_item message; the plugin response is
    /// logged in both cases.
    /// </summary>
    static void OnProductPurchased(BillingResult result)
    {
        if (result.isSuccess)
        {
            OnProcessingPurchasedProduct(result.purchase);
        }
        else UIManager.Instance.OpenMessage(GameManager.Instance.GetText("fail_buy_shop_item"), MessagePopupType.MESSAGE, null);

        GameManager.Log("Purchased Responce: " + result.response.ToString() + " " + result.message);
    }

    /// <summary>
    /// A failed consume shows the same purchase-failure message, so the player cannot tell the two
    /// steps apart.
    /// </summary>
    static void OnProductConsumed(BillingResult result)
    {
        if (result.isSuccess)
        {
            OnProcessingConsumeProduct(result.purchase);
        }
        else UIManager.Instance.OpenMessage(GameManager.Instance.GetText("fail_buy_shop_item"), MessagePopupType.MESSAGE, null);

        GameManager.Log("Cousume Responce: " + result.response.ToString() + " " + result.message);
    }

    /// <summary>
    /// Product details are requested only after a successful connection; on failure nothing else
    /// runs and isInited stays false.
    /// </summary>
    static void OnBillingConnected(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
        if (result.isSuccess)
        {
            // Subscribed just before the request, and the handler removes itself after the first
            // result.
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
        }
        GameManager.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
    }

    static void OnRetrieveProductsFinised(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
        // Only a successful retrieval fills the store data and marks the manager initialized.
        if (result.isSuccess)
        {
            UpdateStoreData();
            _isInited = true;
        }
    }

    static void UpdateStoreData()
    {
        // Replays purchases the store still holds. Consumables left unconsumed are consumed now,
        // which routes them through OnProductConsumed for their reward. Owned items go into
        // purchasedItems without a SuccessConsume call.
        foreach (GooglePurchaseTemplate p in SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.Purchases)
        {
            if (GameManager.Instance.IsConsumingItem(p.SKU))
            {
                Consume(p.SKU);
            }
            else
            {
                GameManager.Instance.purchasedItems.Add(p.SKU);
            }
        }

        // Only CASH sale items take a store price. The first product whose SKU equals the item id
        // supplies LocalizedPrice, and items with no match keep their existing price.
        for (int i = 0; i < GameManager.Instance.shopItemModel.Count; i++)
        {
            if (GameManager.Instance.shopItemModel[i].saleType != SaleType.CASH)
                continue;
            foreach (GoogleProductTemplate tpl in SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.Products)
            {
                if (GameManager.Instance.shopItemModel[i].id == tpl.SKU)
                {
                    GameManager.Instance.shopItemModel[i].price = tpl.LocalizedPrice;
                    break;
                }
            }
        }

        // The venice entries are not in shopItemModel, so their prices come from a separate pass
        // over the same product list.
        foreach (GoogleProductTemplate tpl in SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.Products)
        {
            GameManager.Log("Loaded product: " + tpl.Title);
            if (tpl.SKU == GameManager.Instance.veniceNormalData.id)
            {
                GameManager.Instance.veniceNormalData.price = tpl.LocalizedPrice;
            }
            if (tpl.SKU == GameManager.Instance.veniceSpecialData.id)
            {
                GameManager.Instance.veniceSpecialData.price = tpl.LocalizedPrice;
            }
        }
    }
}
