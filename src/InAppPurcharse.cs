/*
 * Wraps Android in-app billing for coin packs and ad removal. init subscribes static handlers once
 * and loads the store; when billing setup succeeds, product details are fetched, any coin pack
 * still owned is consumed and an owned remove-ads purchase restores the RemovedAds preference. A
 * purchase snapshots the coin total, and its success callback consumes the pack and pays out
 * through the static purchaseSuccess event.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class InAppPurcharse : MonoBehaviour {
#region SKU
	public const string COIN_PACK1 = "com.pelvetro.game.zombie.halloweenrunning.1000coin";
	public const string COIN_PACK2 = "com.pelvetro.game.zombie.halloweenrunning.2500coin";
    public const string COIN_PACK3 = "com.pelvetro.game.zombie.halloweenrunning.5000coin";
	public const string COIN_PACK4 = "com.pelvetro.game.zombie.halloweenrunning.9000coin";
	public const string COIN_PACK5 = "com.pelvetro.game.zombie.halloweenrunning.20000coin";
    public const string REMOVE_ADS = "com.pelvetro.game.zombie.halloweenrunning.removeads";
#endregion

    /// <summary>
    /// Cleared when a purchase starts and set once AddCoin has raised purchaseSuccess.
    /// </summary>
    public static bool purcharsedCoin;
    /// <summary>
    /// TotalCoin as read just before the purchase request.
    /// </summary>
    public static int coinBeforeBuyInApp;
    private static System.Collections.Generic.Dictionary<string, int> productValues;
    private static System.Collections.Generic.Dictionary<string, int> productCounts;

    public delegate void PurchaseSuccess(int vl);
    public static event PurchaseSuccess purchaseSuccess;

	// INITIALIZE
    public static bool ListnersAdded = false;
    /// <summary>
    /// Home.Awake calls this on each visit; without the ListnersAdded guard every purchase result
    /// would reach the handlers once per subscription and pay out coins repeatedly.
    /// </summary>
    public static void init() {
        if (ListnersAdded) {
            return;
        }
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        AndroidInAppPurchaseManager.Instance.LoadStore();
        ListnersAdded = true;
    }

    /// <summary>
    /// The snapshot and flag reset come before the request, since the result arrives later through
    /// OnProductPurchased.
    /// </summary>
    public void purchase(string SKU)
    {
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Coin Shop Button", "Click", "Buy Item " + SKU);
        purcharsedCoin = false;
        coinBeforeBuyInApp = ObscuredPrefs.GetInt("TotalCoin");
        AndroidInAppPurchaseManager.Instance.Purchase(SKU);
        SoundManager.soundManager.MakeClickSound();
    }

    public static void consume(string SKU)
    {
        AndroidInAppPurchaseManager.Instance.Consume(SKU);
    }

    /// <summary>
    /// Coin packs are consumed so they can be bought again, then credited; for example COIN_PACK3
    /// consumes and calls AddCoin(5000). Unknown SKUs fall through with no effect.
    /// </summary>
    static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
        switch (purchase.SKU) {
			case COIN_PACK1:
                consume(COIN_PACK1);
				AddCoin(1000);
				break;
			case COIN_PACK2:
    			consume(COIN_PACK2);
                AddCoin(2500);
                break;
      		case COIN_PACK3:
                consume(COIN_PACK3);
				AddCoin(5000);
                break;
			case COIN_PACK4:
    			consume(COIN_PACK4);
                AddCoin(9000);
                break;
			case COIN_PACK5:
    			consume(COIN_PACK5);
                AddCoin(20000);
                break;
			// Ad removal is never consumed, so it stays owned and UpdateStoreData can restore the
			// flag later.
			case REMOVE_ADS:
			{
				ObscuredPrefs.SetBool("RemovedAds",true);
                ObscuredPrefs.Save();
                break;
			}            
        }
    }

    static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
        switch (purchase.SKU) {
			case COIN_PACK1:
                break;
			case COIN_PACK2:
                break;
      		case COIN_PACK3:
                break;
			case COIN_PACK4:
                break;
			case COIN_PACK5:
                break;
        }
    }

    /// <summary>
    /// Raises purchaseSuccess with the amount, then marks the coin purchase done.
    /// </summary>
    public static void AddCoin(int coin)
    {
        purchaseSuccess(coin);
        purcharsedCoin = true;
    }
    
    /// <summary>
    /// A failed purchase shows a native Android dialog with the billing message and credits
    /// nothing.
    /// </summary>
    static void OnProductPurchased(BillingResult result) {
        if (result.isSuccess) {
            OnProcessingPurchasedProduct(result.purchase);
        } else {
            AndroidMessage.Create("Product Purchase Failed", result.message);
        }
    }
    
    static void OnProductConsumed(BillingResult result) {
        if (result.isSuccess) {
            OnProcessingConsumeProduct(result.purchase);
        } else {
            AndroidMessage.Create("Product Cousume Failed", result.message);
        }
    }
    
    /// <summary>
    /// The handler removes itself first, so it runs once per subscription; only a successful setup
    /// goes on to fetch product details.
    /// </summary>
    static void OnBillingConnected(BillingResult result){
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
        if (result.isSuccess) {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();
        }
    }
    
    /// <summary>
    /// Same one-shot pattern: the store is reconciled only when the product fetch succeeds.
    /// </summary>
    static void OnRetrieveProductsFinised(BillingResult result) {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
        if (result.isSuccess) {
            UpdateStoreData();
        }
    }

    /// <summary>
    /// Consuming here goes through consume alone, so no coins are credited on this path; only
    /// OnProcessingPurchasedProduct calls AddCoin.
    /// </summary>
    static void UpdateStoreData() {
    if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(COIN_PACK1)) {
            consume(COIN_PACK1);
        }

        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(COIN_PACK2)) {
            consume(COIN_PACK2);
        }

        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(COIN_PACK3)) {
            consume(COIN_PACK3);
        }

        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(COIN_PACK4)) {
            consume(COIN_PACK4);
        }

        if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(COIN_PACK5)) {
            consume(COIN_PACK5);
        }
        
        if(AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased(REMOVE_ADS)) {
			ObscuredPrefs.SetBool("RemovedAds",true);
            ObscuredPrefs.Save();
        }
    }

	/// <summary>
	/// The event is static and outlives the scene, so destroying any instance drops all its
	/// subscribers.
	/// </summary>
	void OnDestroy(){
		purchaseSuccess = null;
	}
}
