/*
 * Runs the home screen: Awake starts analytics tracking, writes a default for each stored setting
 * that has none yet, and registers purchase listeners; Start makes sure a SoundManager exists and
 * switches it to this scene's music. The public handlers each log an analytics event, play a click
 * and either load the level scene, show a canvas or toggle one.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Home : MonoBehaviour {
    public GameObject canvasSetting;
    public GameObject canvasInfo;
    public GameObject canvasSelectCharacter;
    public GameObject soundManger;
    string urlRate = "market://details?id=com.pelvetro.game.zombie.HalloweenRunning";

	void Awake() {
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();
		// Each key is written only when absent, so returning players keep their saved choices.
		if (!ObscuredPrefs.HasKey("UnlockedSkin1")) {
			ObscuredPrefs.SetBool("UnlockedSkin1", true);
		}

		if (!ObscuredPrefs.HasKey("SelectedSkin")) {
			ObscuredPrefs.SetInt("SelectedSkin", 1);
		}

		// ButtonLevel unlocks a level when the key for the level before it is above zero, so this
		// value unlocks level 1 from the first run.
		if (!ObscuredPrefs.HasKey("Pumpkin0")) {
			ObscuredPrefs.SetInt("Pumpkin0", 3);
		}

		if (!ObscuredPrefs.HasKey("SoundOn")) {
			ObscuredPrefs.SetBool("SoundOn", true);
		}

		if (!ObscuredPrefs.HasKey("MusicOn")) {
			ObscuredPrefs.SetBool("MusicOn", true);
		}

		if (!ObscuredPrefs.HasKey("VibrateOn")) {
			ObscuredPrefs.SetBool("VibrateOn", true);
		}

		if (!ObscuredPrefs.HasKey("GameRated")) {
			ObscuredPrefs.SetBool("GameRated", false);
		}
        // init returns early after its first call, so revisiting this scene does not add the
        // listeners twice.
        InAppPurcharse.init();
	}
	void Start() {
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendView("Home Screen");
		//check the SoundManger in the scene
		if(!GameObject.FindGameObjectWithTag("SoundManager")) {
            // Instantiating runs the copy's Awake at once, which sets SoundManager.soundManager
            // before LoadedNewScene is called below.
            Instantiate(soundManger);
        }
        SoundManager.soundManager.LoadedNewScene();
	}

    public void SelectLevel() { // Level OnClick
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Home Button", "Click", "Play");
       	SoundManager.soundManager.MakeClickSound();
        Application.LoadLevel(1);
    }

	public void SelectSkin() {
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Home Button", "Click", "Select Skin");
		canvasSelectCharacter.SetActive(true);
		SoundManager.soundManager.MakeClickSound();
	}

    public void PressSetting() { // Setting OnClick
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Home Button", "Click", "Setting");
        if (canvasSetting.activeSelf) {canvasSetting.SetActive(false);}
        else {canvasSetting.SetActive(true);}
        SoundManager.soundManager.MakeClickSound();
    }

    public void PressInfo() { // Info OnClick
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Home Button", "Click", "Info");
        if (canvasInfo.activeSelf) {canvasInfo.SetActive(false);}
        else {canvasInfo.SetActive(true);}
        SoundManager.soundManager.MakeClickSound();
    }

    public void RateGame() {
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Home Button", "Click", "Rate");
        SoundManager.soundManager.MakeClickSound();
		AndroidNativeUtility.OpenAppRatingPage(urlRate);
    }
}
