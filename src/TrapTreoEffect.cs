/*
 * On any trigger contact while the character is full size, shows the destruction effect at the
 * trap and hides root. It then vibrates if vibration is on and plays the breaking sound.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TrapTreoEffect : MonoBehaviour {

	public GameObject effectDestroyed;
	public CharacterState csScript;
	public GameObject root;

	void OnTriggerEnter2D(Collider2D col) {

		if (!csScript.isSmall) {
			// The effect is not deactivated first, so an effect that is already active is only
			// moved, not replayed.
			effectDestroyed.transform.position = transform.position;
			effectDestroyed.SetActive(true);

			root.SetActive(false);

			if (ObscuredPrefs.GetBool("VibrateOn")) {

				Handheld.Vibrate();

			}

			SoundManager.soundManager.MakeBrokenSound();
		}

	}

}
