// Stand-in for the Android native plugin (Google Analytics, AdMob, Google Play billing, native
// dialogs, store page), not that plugin: there is no service or device here, so each call logs what
// the device would show. Billing answers unpaid unless a test's own call adds a SKU to
// AndroidInAppPurchaseManager.paid; no start, setting or host command does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
    /// <summary>The one T, made on first use on its own object kept across scenes.</summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (!instance)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                return instance;
            }
        }
    }
}

public class AndroidGoogleAnalytics : SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>
{
    public void StartTracking() => Debug.Log("analytics: tracking started");

    public void SendView(string view) => Debug.Log("analytics: view " + view);

    public void SendEvent(string category, string action, string label) => Debug.Log("analytics: " + category + ", " + action + ", " + label);
}

public enum GADBannerSize { SMART_BANNER }

public class GoogleMobileAdBanner
{
    public event Action<GoogleMobileAdBanner> OnLoadedAction = delegate { };
    internal int askedFrame;

    public void Show() => Debug.Log("ads: banner shown");

    public void Hide() => Debug.Log("ads: banner hidden");

    internal void Loaded()
    {
        Debug.Log("ads: banner loaded");
        OnLoadedAction(this);
    }
}

/// <summary>A banner or an interstitial loads a frame after it is asked for.</summary>
public class AndroidAdMobController : SA.Common.Pattern.Singleton<AndroidAdMobController>
{
    public event Action OnInterstitialLoaded = delegate { };
    public event Action OnInterstitialOpened = delegate { };
    readonly List<GoogleMobileAdBanner> loading = new List<GoogleMobileAdBanner>();
    int interstitialAsked = -1;
    bool interstitialLoaded;

    public void Init(string bannerUnitId) => Debug.Log("ads: init " + bannerUnitId);

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        Debug.Log("ads: banner made, " + anchor + " " + size);
        var banner = new GoogleMobileAdBanner { askedFrame = Time.frameCount };
        loading.Add(banner);
        return banner;
    }

    public void SetInterstisialsUnitID(string unitId) => Debug.Log("ads: interstitial unit " + unitId);

    public void LoadInterstitialAd()
    {
        Debug.Log("ads: interstitial asked");
        interstitialAsked = Time.frameCount;
    }

    public void ShowInterstitialAd()
    {
        if (!interstitialLoaded)
            return;
        interstitialLoaded = false;
        Debug.Log("ads: interstitial shown");
        OnInterstitialOpened();
    }

    void Update()
    {
        foreach (var banner in loading.FindAll(b => b.askedFrame < Time.frameCount))
        {
            loading.Remove(banner);
            banner.Loaded();
        }
        if (interstitialAsked >= 0 && interstitialAsked < Time.frameCount)
        {
            interstitialAsked = -1;
            interstitialLoaded = true;
            Debug.Log("ads: interstitial loaded");
            OnInterstitialLoaded();
        }
    }
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class BillingResult
{
    public bool isSuccess;
    public string message;
    public GooglePurchaseTemplate purchase;

    public BillingResult(bool isSuccess, string message, string sku = null)
    {
        this.isSuccess = isSuccess;
        this.message = message;
        purchase = new GooglePurchaseTemplate { SKU = sku };
    }
}

public class AndroidInventory
{
    public bool IsProductPurchased(string sku) => AndroidInAppPurchaseManager.paid.Contains(sku);
}

/// <summary>Setup, product details and consume succeed; a purchase is paid only for a SKU in paid.</summary>
public class AndroidInAppPurchaseManager : SA.Common.Pattern.Singleton<AndroidInAppPurchaseManager>
{
    public static Action<BillingResult> ActionProductPurchased, ActionProductConsumed, ActionBillingSetupFinished, ActionRetrieveProducsFinished;

    /// <summary>What the store holds as paid and not yet consumed; only tests add to it.</summary>
    public static readonly HashSet<string> paid = new HashSet<string>();

    public AndroidInventory Inventory { get; } = new AndroidInventory();

    public void LoadStore()
    {
        Debug.Log("billing: connected");
        ActionBillingSetupFinished?.Invoke(new BillingResult(true, "OK"));
    }

    public void RetrieveProducDetails()
    {
        Debug.Log("billing: products retrieved");
        ActionRetrieveProducsFinished?.Invoke(new BillingResult(true, "OK"));
    }

    public void Purchase(string sku)
    {
        Debug.Log("billing: purchase " + sku);
        // The result comes back synchronously, inside this call and with no payment sheet shown,
        // while a real Google Play purchase reports only after the player has gone through the
        // store's payment screen. A SKU that a test placed in paid is reported bought; any other
        // SKU gives a failed result carrying that SKU.
        ActionProductPurchased?.Invoke(paid.Contains(sku) ? new BillingResult(true, "OK", sku) : new BillingResult(false, "Payment not made", sku));
    }

    public void Consume(string sku)
    {
        // This consume succeeds even for a SKU that paid does not hold, because removing an absent
        // item is ignored. Google Play instead reports an error when asked to consume an item the
        // player does not own.
        paid.Remove(sku);
        Debug.Log("billing: consumed " + sku);
        ActionProductConsumed?.Invoke(new BillingResult(true, "OK", sku));
    }
}

public enum AndroidDialogResult { YES, NO, RATED, REMIND, DECLINED }

/// <summary>A native dialog: logged, then open until the host answers it.</summary>
public abstract class BaseAndroidPopup
{
    public static BaseAndroidPopup open;
    public event Action<AndroidDialogResult> ActionComplete = delegate { };

    protected static T Show<T>(T popup, string title, string message) where T : BaseAndroidPopup
    {
        Debug.Log("dialog: " + title + ": " + message);
        open = popup;
        return popup;
    }

    public static void Answer(AndroidDialogResult result)
    {
        var popup = open;
        open = null;
        Debug.Log("dialog answered " + result);
        popup.ActionComplete(result);
    }
}

public class AndroidDialog : BaseAndroidPopup
{
    public static AndroidDialog Create(string title, string message) => Show(new AndroidDialog(), title, message);
}

public class AndroidRateUsPopUp : BaseAndroidPopup
{
    public static AndroidRateUsPopUp Create(string title, string message, string url) => Show(new AndroidRateUsPopUp(), title, message + " " + url);
}

public static class AndroidMessage
{
    public static void Create(string title, string message) => Debug.Log("message: " + title + ": " + message);
}

public static class AndroidNativeUtility
{
    public static void OpenAppRatingPage(string url) => Debug.Log("store page: " + url);
}
