/*
 * Holds skin prices and panels for the skin popup. Purchase deducts coins and unlocks the matching
 * panel, or shows a notice panel that offers the coin shop. SelectedEventTrigger broadcasts a
 * choice to every subscribed PanelSkin and saves it.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SelectSkinScrollView : MonoBehaviour {

	public GameObject canvasSelectSkin;

	/// <summary>
	/// skinsPrice and panelSkin are indexed by id - 1, so both need an entry for each skin id.
	/// </summary>
	[SerializeField]
	ObscuredInt[] skinsPrice;
	[SerializeField]
	PanelSkin[] panelSkin;
	public GameObject notifiPanel;
	public Text totalCoinText;

	public delegate void SelectSkin(int skinID);

	public event SelectSkin selectSkin;

	void Update() {
		if (Input.GetKeyDown(KeyCode.D)) {
			ObscuredPrefs.DeleteAll();
		}
	}

	void OnEnable() {
		totalCoinText.text = ObscuredPrefs.GetInt("TotalCoin").ToString();
	}

	public void Purchase(int skinID) {
		if (CheckForPurchase (skinID)) {
			// Coins are deducted before the panel writes the unlock flag.
			ObscuredPrefs.SetInt ("TotalCoin", ObscuredPrefs.GetInt ("TotalCoin") - skinsPrice[skinID - 1]);
			panelSkin[skinID - 1].UnlockSkin();
		} else {
			notifiPanel.SetActive(true);
		}
	}

	bool CheckForPurchase(int id) {
		if (ObscuredPrefs.GetInt("TotalCoin") >= skinsPrice[id - 1]) {
			return true;
		} else {
			return false;
		}
		
	}

	public void ClosePopUp() {
		canvasSelectSkin.SetActive(false);
	}

	public void SelectedEventTrigger(int id) {

		// The event is invoked directly, so at least one panel must have subscribed.
		selectSkin(id);

		ObscuredPrefs.SetInt("SelectedSkin", id);

	}

	public void CashShop() {
		Application.LoadLevel("CashShop");
	}

	public void ChoseYes() {
		Application.LoadLevel("CashShop");
	}

	public void ChoseNo() {
		notifiPanel.SetActive(false);
	}

}
