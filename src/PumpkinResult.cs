/*
 * Reveals the end-of-level result. After one second it shows one pumpkin image per pumpkin earned,
 * half a second apart, then counts the coin text up from 0 with iTween.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class PumpkinResult : MonoBehaviour {

	public GameObject[] imgPumpkin;
	public GameController gcScript;
	public VibrateCam vibrateCam;
	public Text coinEarnedText;

	IEnumerator Start() {

		yield return new WaitForSeconds(1);
			
		// imgPumpkin needs at least as many entries as gcScript.Pumpkin; pumpkin i plays win sound
		// i.
		for (int i = 0; i < gcScript.Pumpkin; i ++) {
			imgPumpkin[i].SetActive(true);

			SoundManager.soundManager.MakePumpkinWinSound(i);

			yield return new WaitForSeconds(0.5f);
		}

		int to = gcScript.CoinEarned;

		Hashtable ht = iTween.Hash("from", 0, "to", to, "time", 1, "onupdate", "ShowCoinEarnedTextEffect");
		iTween.ValueTo(gameObject, ht);

		// The extra coin sound plays only for more than 10 coins, e.g. for 11 but not for 10.
		if (to > 10) {
			SoundManager.soundManager.MakeManyCoinSound();
		}
	}

	public void VibrateOnFinish() {
		vibrateCam.Vibrate();
	}

	void ShowCoinEarnedTextEffect(float vl) {
		coinEarnedText.text = Mathf.RoundToInt(vl).ToString();
	}

}
