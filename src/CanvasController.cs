/*
 * Drives the in-game UI. It listens to CharacterInteract.gameOver to run the lose sequence, and
 * its public button handlers pause, resume, restart or leave the level, each first sending an
 * analytics event labelled with the level number. Pausing sets Time.timeScale to 0, so most
 * handlers that change scene set it back to 1. It expects GameController and AdsManager on the
 * same GameObject, and uses the static SoundManager and AdsManager instances.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SA.Common.Pattern;
using CodeStage.AntiCheat.ObscuredTypes;


public class CanvasController : MonoBehaviour {

	public GameObject canvasPause;
	public GameObject canvasLose;
	public GameObject canvasSelectSkin;
	public Text textCoinGO;
	public Image progressBar;
	public GameObject loadingCanvas;

	void Awake()
	{
		// Subscribed in Awake so the lose path is wired before play; GameController saves its data
		// from the same event.
		CharacterInteract.gameOver += GameOver;
	}

	void GameOver(bool win)
	{
		if(!win)
			StartCoroutine(ShowLoseCanvas());
	}


	/// <summary>
	/// Steps are spaced in seconds: sound, then the interstitial after 1 s, the lose canvas after
	/// another 1 s, and after 0.5 s the coin count-up and the banner. WaitForSeconds uses scaled
	/// time, so this only advances while Time.timeScale is above 0.
	/// </summary>
	IEnumerator ShowLoseCanvas()
	{
		SoundManager.soundManager.MakeLoseSound();
		yield return new WaitForSeconds(1);
		AdsManager.adsManager.ShowInterstitialAd();
		yield return new WaitForSeconds(1);
		canvasLose.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		int coinEarned = GetComponent<GameController>().CoinEarned;
		// iTween animates a float from 0 to the coins earned over 1 second and calls
		// ShowTextCoinGOValue on this GameObject with each value, which is rounded for display.
		Hashtable ht = iTween.Hash("from", 0, "to", coinEarned,"time",1,"onupdate","ShowTextCoinGOValue");
		iTween.ValueTo(gameObject,ht);
		if(coinEarned > 10)
			SoundManager.soundManager.MakeManyCoinSound();

		AdsManager.adsManager.ShowBottomCenterBanner();
	}

	void ShowTextCoinGOValue(float vl)
	{
		textCoinGO.text = Mathf.RoundToInt(vl).ToStringLookup();
	}
	public void PauseGame()
	{
		// The level label is the scene index minus 2, so scene 3 is reported as level 1.
		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Gameplay Level " + (Application.loadedLevel - 2) + " Button","Click","Pause");

		Time.timeScale = 0;
		canvasPause.SetActive(true);
		SoundManager.soundManager.MakeClickSound();
	}
	
	public void ResumeGame()
	{
		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Gameplay Level " + (Application.loadedLevel - 2) + " Button","Click","Resume");
		canvasPause.SetActive(false);
		Time.timeScale = 1;
		SoundManager.soundManager.MakeClickSound();
	}
	
	public void RePlay()
	{
		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Gameplay Level " + (Application.loadedLevel - 2) + " Button","Click","Replay");
		Time.timeScale = 1;
		SoundManager.soundManager.MakeClickSound();
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void Home()
	{
		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Gameplay Level " + (Application.loadedLevel - 2) + " Button","Click","Home");
		Time.timeScale = 1;
		
		SoundManager.soundManager.MakeClickSound();
		Application.LoadLevel(0);
	}

	public void NextLevel()
	{
		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Gameplay Level " + (Application.loadedLevel - 2) + " Button","Click","Next level");
		SoundManager.soundManager.MakeClickSound();
		// Any exception from the prefs lookup or from starting the coroutine sends the player back
		// to scene 0.
		try
		{

			// Advances only if the saved pumpkin record for this level number is above zero; in
			// scene 3, for example, it reads the key "Pumpkin1".
			if(ObscuredPrefs.GetInt("Pumpkin" + (Application.loadedLevel - 2)) > 0)
				StartCoroutine(ShowLoadingScreen(Application.loadedLevel + 1));
			else
				AndroidMessage.Create("Level Failed","You must have minimum a pumpkin. Play again, please!");
		}
		catch
		{
			Application.LoadLevel(0);
		}
	}

	public void SelectLevel()
	{
		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Gameplay Level " + (Application.loadedLevel - 2) + " Button","Click","Select Level");
		Time.timeScale = 1;
		Application.LoadLevel("SelectLevel");
	}

	public void SelectSkin()
	{
		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Gameplay Level " + (Application.loadedLevel - 2) + " Button","Click","Select Character");
		SoundManager.soundManager.MakeClickSound();
		canvasSelectSkin.SetActive(true);
		GetComponent<AdsManager>().HideBanner();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			// Skips the auto-pause while the lose or win canvas is up or an interstitial is
			// showing, so no pause menu is put over them.
			if(canvasLose.activeSelf || AdsManager.isShowAds || GetComponent<GameController>().canvasWin.activeSelf)
				return;

			PauseGame();
		}
	}

	IEnumerator ShowLoadingScreen(int level)
	{
		// Next can be pressed in the pause menu, so time is set going again here too.
		Time.timeScale = 1;
		loadingCanvas.SetActive(true);
		
		// Progress is polled every 0.1 s into the bar's fill amount until the async load reports
		// done.
		AsyncOperation async = Application.LoadLevelAsync(level);
		while(!async.isDone)
		{
			progressBar.fillAmount = async.progress;
			yield return new WaitForSeconds(0.1f);
		}

	}
}
