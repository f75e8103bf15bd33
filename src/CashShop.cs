/*
 * Shows the coin balance and credits coins when an in-app purchase succeeds. Awake subscribes to
 * the static purchaseSuccess event and OnDestroy unsubscribes, so a destroyed shop is no longer
 * called. The new total is stored first, then iTween animates the label from the old value to the
 * new one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using SA.Common.Pattern;

public class CashShop : MonoBehaviour {

	public Text totalCoinText;
	public RectTransform viewPort;

	void Awake() {

		Singleton<AndroidGoogleAnalytics>.Instance.SendView("Coin Shop");

		// Event when the purchase succeed
		InAppPurcharse.purchaseSuccess += AddCoinOnSuccessPurchase;

	}

	void OnDestroy() {

		InAppPurcharse.purchaseSuccess -= AddCoinOnSuccessPurchase;

	}

	void Start () {

		viewPort.pivot = new Vector2(0.4999f, 0.5f);

		totalCoinText.text = ObscuredPrefs.GetInt("TotalCoin").ToString();
	}

	public void SelectLevel() {

		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Coin Shop Button", "Click", "Back");

		SoundManager.soundManager.MakeClickSound();

		Application.LoadLevel("SelectLevel");
	}

	/// <summary>
	/// Example: 500 coins plus a 1000-coin pack stores 1500, then the label counts from 500 to 1500
	/// over one second through ShowTextCoinValue.
	/// </summary>
	public void AddCoinOnSuccessPurchase(int value) {
		int coin = ObscuredPrefs.GetInt("TotalCoin");
		ObscuredPrefs.SetInt("TotalCoin", coin + value);
		totalCoinText.text = ObscuredPrefs.GetInt("TotalCoin").ToString();

		// Save writes the prefs right away instead of waiting for the application to quit.
		ObscuredPrefs.Save();
	Hashtable ht = iTween.Hash("from", coin, "to", coin + value, "time", 1, "onupdate", "ShowTextCoinValue");
		iTween.ValueTo(gameObject, ht);

		SoundManager.soundManager.MakeBuySuccessSound();
	}

	void ShowTextCoinValue(float vl) {
		totalCoinText.text = Mathf.RoundToInt(vl).ToStringLookup();
	}

}
