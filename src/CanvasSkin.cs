/*
 * Lets the player preview skins on a Spine skeleton, buy locked ones with coins, and equip one.
 * Coins, unlock flags and the equipped skin live in ObscuredPrefs under "TotalCoin",
 * "UnlockedSkin<n>" and "SelectedSkin". currentChoice is set by previewing, and Purchase and
 * SetSkin act on it, so a skin must be previewed before it is bought or equipped. When coins are
 * short, an Android dialog offers a trip to the coin shop.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using SA.Common.Pattern;

public class CanvasSkin : MonoBehaviour {

	public SkeletonAnimation skeAnim;
	public Text totalCoinText;
	private int currentChoice;
	public GameObject imageAvailableText, imagePrice;
	public Text textPrice;

	/// <summary>
	/// Prices by 1-based skin number: skin n reads skinsPrice[n - 1], so skin 1 costs 0 and skin 3
	/// costs 7000.
	/// </summary>
	ObscuredInt[] skinsPrice = {0, 5000, 7000, 10000, 15000};

	/// <summary>
	/// Each time the panel opens, it previews the saved skin and refreshes the coin count.
	/// </summary>
	void OnEnable() {

		SetStartSkin(ObscuredPrefs.GetInt("SelectedSkin"));

		totalCoinText.text = ObscuredPrefs.GetInt("TotalCoin").ToString();
		
		imageAvailableText.SetActive(true);
	}

	/// <summary>
	/// Skeleton skin names are the skin number as text, e.g. "3", and Reset rebuilds the skeleton
	/// so that skin shows. A locked skin shows its price in place of the available label.
	/// </summary>
	void SetStartSkin(int skinNumber) {

		skeAnim.initialSkinName = skinNumber.ToString();
		skeAnim.Reset();
		currentChoice = skinNumber;
		
		if (ObscuredPrefs.GetBool("UnlockedSkin" + skinNumber)) {
			imageAvailableText.SetActive(true);
			imagePrice.SetActive(false);
		} else {
			imageAvailableText.SetActive(false);
			
			textPrice.text = skinsPrice[skinNumber - 1].ToString();
			
			imagePrice.SetActive(true);
		}

	}

	/// <summary>
	/// Does the same as SetStartSkin and adds a click sound.
	/// </summary>
	public void SelectSkin(int skinNumber) {

		skeAnim.initialSkinName = skinNumber.ToString();
		skeAnim.Reset();
		currentChoice = skinNumber;

		
		if (ObscuredPrefs.GetBool("UnlockedSkin" + skinNumber)) {
			imageAvailableText.SetActive(true);
			imagePrice.SetActive(false);
		} else {
			imageAvailableText.SetActive(false);

			textPrice.text = skinsPrice[skinNumber - 1].ToString();

			imagePrice.SetActive(true);
		}

		SoundManager.soundManager.MakeClickSound();

	}

	// Unlock the selected skin
	public void Purchase() {

		// Check if player has enough money or not
		if (CheckForPurchase(currentChoice)) {
			// Deducts the price: 12000 coins buying skin 3 leaves 5000.
			ObscuredPrefs.SetInt("TotalCoin", ObscuredPrefs.GetInt("TotalCoin") - skinsPrice[currentChoice - 1]);
			
			totalCoinText.text = ObscuredPrefs.GetInt("TotalCoin").ToString();
			
			ObscuredPrefs.SetBool("UnlockedSkin" + currentChoice, true);
			
			imagePrice.SetActive(false);
			imageAvailableText.SetActive(true);
		} else {
		}

		SoundManager.soundManager.MakeClickSound();
	}

	/// <summary>
	/// Returns false when the current choice is already unlocked, so nothing is charged. It also
	/// returns false when coins are short, and in that case it opens the dialog whose answer
	/// arrives in OnCompleted.
	/// </summary>
	bool CheckForPurchase(int id) {

		if (ObscuredPrefs.GetBool("UnlockedSkin" + currentChoice)) {

			return false;
		} else {

			if (ObscuredPrefs.GetInt("TotalCoin") >= skinsPrice[id - 1]) {
				return true;
			} else {

				AndroidDialog ac = AndroidDialog.Create("Not enough money", "Do you want to get more coin?");
				ac.ActionComplete += OnCompleted;
			}
			return false;

		}

	}


	public void OnCompleted(AndroidDialogResult result) {
		
		switch (result) {
			
		case AndroidDialogResult.YES:
			Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Select Character Button", "Click", "Go To Coin Shop");
			
			// YES leaves for the coin shop, also from a level's pause menu, so time runs again;
			// NO does nothing.
			Time.timeScale = 1;
			Application.LoadLevel("CashShop");
			break;
		case AndroidDialogResult.NO:
			break;
		}
	}

	/// <summary>
	/// Saves currentChoice as the equipped skin only if it is unlocked; a locked preview is
	/// ignored.
	/// </summary>
	public void SetSkin() {
		if (ObscuredPrefs.GetBool("UnlockedSkin" + currentChoice)) {
			ObscuredPrefs.SetInt("SelectedSkin", currentChoice);
			
		}
	}

	public void CashShop() {

		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Select Character Button", "Click", "Go To Coin Shop");

		Application.LoadLevel("CashShop");

		SoundManager.soundManager.MakeClickSound();

	}

}
