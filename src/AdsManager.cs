/*
 * Keeps a launch counter and a removed-ads flag in ObscuredPrefs. When ads are not removed, it
 * sets up a bottom banner and, on every second launch, an interstitial through the AdMob
 * controller singleton. Awake stores the instance in the static adsManager and bumps PlayTime
 * before Start reads it, so InitAds and ShowInterstitialAd both see the current launch count. The
 * static isShowAds tracks whether an interstitial is open.
 */
using UnityEngine;
using SA.Common.Pattern;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdsManager : MonoBehaviour {

	private const string MY_BANNERS_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
	private const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	
	private GoogleMobileAdBanner banner;

	public static AdsManager adsManager = null;
	/// <summary>
	/// True from an interstitial opening until the next one loads; CanvasController reads it to
	/// skip its auto-pause while an ad is up.
	/// </summary>
	public static bool isShowAds;

	/// <summary>
	/// Divisor for PlayTime: with 2, launches 2, 4 and 6 get an interstitial and launches 1 and 3
	/// do not.
	/// </summary>
	private readonly int showAdsBack = 2;

	void Awake()
	{
		adsManager = this;
		if(!ObscuredPrefs.HasKey("RemovedAds"))
		{
			ObscuredPrefs.SetBool("RemovedAds",false);
		}

		if(!ObscuredPrefs.HasKey("PlayTime"))
		{
			ObscuredPrefs.SetInt("PlayTime", 0);
		}


		// Counts this launch; on a first run the key is seeded with 0 above, so it becomes 1.
		ObscuredPrefs.SetInt("PlayTime", ObscuredPrefs.GetInt("PlayTime") + 1);

	}
	// Use this for initialization
	void Start () 
	{
		// With ads removed no banner is created, so banner stays null and the show and hide
		// methods do nothing.
		if(ObscuredPrefs.GetBool("RemovedAds"))
			return;

		isShowAds = false;
		InitAds();
	}

	void InitAds()
	{
		Singleton<AndroidAdMobController>.Instance.Init(MY_BANNERS_AD_UNIT_ID);
		CreateBannerBottomCenter();

		if(ObscuredPrefs.GetInt("PlayTime") % showAdsBack  == 0)
		{
			Singleton<AndroidAdMobController>.Instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);
			Singleton<AndroidAdMobController>.Instance.LoadInterstitialAd();
			Singleton<AndroidAdMobController>.Instance.OnInterstitialLoaded += OnInterstisialsLoaded;
			Singleton<AndroidAdMobController>.Instance.OnInterstitialOpened += OnInterstisialsOpen;
		}

	}



	void OnInterstisialsLoaded()
	{
		isShowAds = false;
	}


	void OnInterstisialsOpen()
	{
		isShowAds = true;
	}
	/* Show and Hide banners Area */

	public void ShowBottomCenterBanner()
	{
		if(banner != null)
			banner.Show();
	}



	public void HideBanner() {
		if(banner != null)
			banner.Hide();
		
	}
	/* BANNERS: */
	
	
	/* Create Banners */
	private void CreateBannerBottomCenter() {
		
		banner = Singleton<AndroidAdMobController>.Instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
		banner.OnLoadedAction += OnLoadedBanner;
	}
	
	/* actions */
	
	public void OnLoadedBanner(GoogleMobileAdBanner bannerView) 
	{
		// The banner is hidden as soon as it loads and only appears when ShowBottomCenterBanner is
		// called, as the lose screen does.
		banner.Hide();
	}

	public void ShowInterstitialAd()
	{
		// Repeats the PlayTime parity test from InitAds, so on odd launches the controller is not
		// asked to show anything.
		if(ObscuredPrefs.GetInt("PlayTime") % showAdsBack == 0)
		{
			Singleton<AndroidAdMobController>.Instance.ShowInterstitialAd();
		
		}
	}

	void OnDestroy()
	{
		if(banner !=null)
			banner.Hide();
	}
}
