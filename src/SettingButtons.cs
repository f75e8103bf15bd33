/*
 * Each instance drives one toggle, chosen by buttonNumber. Its knob "nut" sits at a positive x for
 * on and a negative x for off, with imageMode[1] for on and imageMode[0] for off. Awake mirrors
 * the knob to match the saved flag. SwitchMode flips the knob, stores the new flag, and then
 * passes the button number to SoundManager.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
/* 	
	buttonNumber = 1 : music on/off
	buttonNumber = 2 : sound on/off
	buttonNumber = 3 : vibrate on/off
*/
using UnityEngine.UI;

public class SettingButtons : MonoBehaviour {

	public int buttonNumber;
	public RectTransform nut;
	public Sprite[] imageMode;
	public Image imageNut;
	private float currentPos;

	void Awake() {
		SetOriginalPos();
	}

	/// <summary>
	/// The knob moves only when its side disagrees with the flag. With MusicOn true, x = -40 moves
	/// to 40 and shows the on sprite, while x = 40 is left as is. The sprite changes only on a
	/// move, so the sprite set in the editor must match the knob's starting side. A moved knob gets
	/// y and z of 0.
	/// </summary>
	void SetOriginalPos() {

		currentPos = nut.anchoredPosition3D.x;

		switch (buttonNumber) {
			case 1:
				if (ObscuredPrefs.GetBool("MusicOn")) {
					if (currentPos < 0) {
						nut.anchoredPosition3D = new Vector3(-currentPos, 0, 0);
						imageNut.sprite = imageMode[1];
					}
				} else {
					if (currentPos > 0) {
						nut.anchoredPosition3D = new Vector3(-currentPos, 0, 0);
						imageNut.sprite = imageMode[0];
					}
				}
				break;
			case 2:
				if (ObscuredPrefs.GetBool("SoundOn")) {
					if (currentPos < 0) {
						nut.anchoredPosition3D = new Vector3(-currentPos, 0, 0);
						imageNut.sprite = imageMode[1];
					}
				} else {
					if (currentPos > 0) {
						nut.anchoredPosition3D = new Vector3(-currentPos, 0, 0);
						imageNut.sprite = imageMode[0];
					}

				}
				break;
			case 3:
				if (ObscuredPrefs.GetBool("VibrateOn")) {
					if (currentPos < 0) {
						nut.anchoredPosition3D = new Vector3(-currentPos, 0, 0);
						imageNut.sprite = imageMode[1];
					}
				} else {
					if (currentPos > 0) {
						nut.anchoredPosition3D = new Vector3(-currentPos, 0, 0);
						imageNut.sprite = imageMode[0];
					}

				}
				break;
			default:
				break;
		}

	}

	/// <summary>
	/// The side before the flip decides the new state. A knob at 40 moves to -40 and turns the
	/// setting off. A knob at -40 moves to 40 and turns it on, and a knob at exactly 0 stays at 0
	/// and also turns it on.
	/// </summary>
	public void SwitchMode() {

		currentPos = nut.anchoredPosition3D.x;
		nut.anchoredPosition3D = new Vector3(-currentPos, 0, 0);

		if (currentPos > 0) {
			imageNut.sprite = imageMode[0];
		} else {
			imageNut.sprite = imageMode[1];
		}

		switch (buttonNumber) {
			case 1:

				if (currentPos > 0) {

					// Turn off music
					ObscuredPrefs.SetBool("MusicOn", false);

				} 
				else {

					// Turn on music
					ObscuredPrefs.SetBool("MusicOn", true);

				}
				break;
			case 2:

				if (currentPos > 0) {

					// Turn off sound
					ObscuredPrefs.SetBool("SoundOn", false);

				}
				else {

					// Turn on sound
					ObscuredPrefs.SetBool("SoundOn", true);

				} 
				break;
			case 3: 

				if (currentPos > 0) {
					
					// Turn off vibarte
					ObscuredPrefs.SetBool("VibrateOn", false);
					
				}   
				else {

					// Turn on vibrate 
					ObscuredPrefs.SetBool("VibrateOn", true);

				} 
				break;
			default:
				break;
		}
	
		// SoundManager is told after the flag has been written.
		SoundManager.soundManager.SwitchMode(buttonNumber);
	}

}
