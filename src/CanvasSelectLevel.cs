/*
 * Runs the level-select screen. It shows one scroll page and one LED per map and swaps in the
 * map-name sprite. A chosen level loads asynchronously behind a loading canvas with a progress
 * bar. Each button handler sends an analytics event and plays a click sound before it acts.
 * scrollLevel, led and spriteName are indexed together by map, so led and spriteName need an entry
 * for each scroll page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using SA.Common.Pattern;

public class CanvasSelectLevel : MonoBehaviour {

	public GameObject[] scrollLevel;
	public GameObject[] led;
	public Sprite[] spriteName;
	public Image imageName;
	public GameObject panelSkin;

	public Image progressBar;
	public GameObject loadingCanvas;

	/// <summary>
	/// The screen opens on the first map page by default.
	/// </summary>
	void Awake() {
		Singleton<AndroidGoogleAnalytics>.Instance.SendView("Select Level");
		scrollLevel[0].SetActive(true);
		led[0].SetActive(true);
		imageName.sprite = spriteName[0];
		imageName.SetNativeSize();
		
		SoundManager.soundManager.LoadedNewScene();
	}

	/// <summary>
	/// scene is 1-based: scene 2 activates scrollLevel[1] and led[1], hides every other page and
	/// LED, and shows spriteName[1].
	/// </summary>
	public void SelectScene(int scene) {

		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Select Level Button", "Click", "Select Skin Map " + scene);

		for (int i = 0; i < scrollLevel.Length; i++) {
			if (i == (scene - 1)) {
				scrollLevel[i].SetActive(true);
				led[i].SetActive(true);
			} else {
				scrollLevel[i].SetActive(false);
				led[i].SetActive(false);
			}
		}

		imageName.sprite = spriteName[scene - 1];
		// SetNativeSize resizes the Image to the new sprite's own pixel size.
		imageName.SetNativeSize();
		
		SoundManager.soundManager.MakeClickSound();
	}

	public void SelectLevel(int level) {

		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Select Level Button", "Click", "Select Level " + level);

		SoundManager.soundManager.MakeClickSound();

		// The scene build index is level + 2, so level 1 loads build index 3, and levels must sit
		// in order from that index in the build settings.
		StartCoroutine(ShowLoadingScreen(level + 2));
		
	}

	public void Home() {

		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Select Level Button", "Click", "Back to Home");

		SoundManager.soundManager.MakeClickSound();
		
		Application.LoadLevel("Home");
	}

	public void OpenPanelSkin() {

		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Select Level Button", "Click", "Select Character");

		SoundManager.soundManager.MakeClickSound();

		panelSkin.SetActive(true);

	}

	/// <summary>
	/// Polls the load every 0.1 seconds and copies its progress (0 to 1) into the bar's fill amount
	/// until the load reports done.
	/// </summary>
	IEnumerator ShowLoadingScreen(int level) {

		loadingCanvas.SetActive(true);
		AsyncOperation async = Application.LoadLevelAsync(level);
		while (!async.isDone) {
			progressBar.fillAmount = async.progress;
			yield return new WaitForSeconds(0.1f);
		}

	}

}
