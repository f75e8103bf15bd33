/*
 * One entry in the skin list, identified by skinID. It shows a buy button or an available badge
 * from the saved unlock flag, and a selected badge with the second frame sprite when it is the
 * saved skin. Each panel listens to the scroll view's selectSkin event, so choosing one skin
 * updates all panels. Buying and selecting go through the scroll view.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class PanelSkin : MonoBehaviour {

	public GameObject buttonBuy, imageAvailable;
	public SelectSkinScrollView sssvScript;
	public GameObject imageSelected;
	public int skinID;
	public Image imgQuanTai;
	public Sprite[] spriteQT;

	void Awake() {

		// sssvScript must be assigned before this Awake runs, or the subscription fails.
		sssvScript.selectSkin += SelectedSkin;

		if (ObscuredPrefs.GetBool("UnlockedSkin" + skinID)) {
			imageAvailable.SetActive(true);
		} else {
			buttonBuy.SetActive(true);
		}


		if (ObscuredPrefs.GetInt("SelectedSkin") == skinID) {
			imageAvailable.SetActive(false);
			imageSelected.SetActive(true);
			imgQuanTai.sprite = spriteQT[1];
		}
	}

	public void UnlockSkin() {
		buttonBuy.SetActive(false);
		imageAvailable.SetActive(true);

		// The scroll view calls this after it has deducted the coins.
		ObscuredPrefs.SetBool("UnlockedSkin" + skinID, true);
	}

	public void SelectedSkin(int id) {
		// Locked panels ignore selection events and keep their buy button.
		if (!ObscuredPrefs.GetBool("UnlockedSkin" + skinID)) {
			return;
		}
		if (id == skinID) {
			imageAvailable.SetActive(false);
			imageSelected.SetActive(true);
			imgQuanTai.sprite = spriteQT[1];
		} else {
			imageAvailable.SetActive(true);
			imageSelected.SetActive(false);
			imgQuanTai.sprite = spriteQT[0];
		}
	}

	public void PressBuy() {
		sssvScript.Purchase(skinID);
	}

	public void PressSelect() {

		if (!ObscuredPrefs.GetBool("UnlockedSkin" + skinID)) {
			return;
		}

		sssvScript.SelectedEventTrigger(skinID);
	}

}
