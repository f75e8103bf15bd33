/*
 * When a full-size player touches the trigger, it hides the rock and replays the destruction
 * effect at the rock's position. It then vibrates if vibration is on and plays the breaking sound.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DeathRock : MonoBehaviour {

	public GameObject effectDestroyed;
	public CharacterState scScript;
	public GameObject rock;

	void OnTriggerEnter2D(Collider2D col) {

		if (col.CompareTag("Player") && !scScript.isSmall) {
			// Deactivating first lets an effect that is already active start over.
			effectDestroyed.SetActive(false);
			effectDestroyed.transform.position = transform.position;
			rock.SetActive(false);

			effectDestroyed.SetActive(true);

			if (ObscuredPrefs.GetBool("VibrateOn")) {

				Handheld.Vibrate();

			}

			SoundManager.soundManager.MakeBrokenSound();
		}

	}

}
