/*
 * CloseCanvas starts the Animator's "Close" trigger with a click sound. Hiding the object and
 * restoring time scale to 1 are separate public steps.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DisableCanvasOnClose : MonoBehaviour {

	public void CloseCanvas() {
		GetComponent<Animator>().SetTrigger("Close");

		SoundManager.soundManager.MakeClickSound();
	}

	public void DisableOnClose() {
		gameObject.SetActive(false);
	}

	public void ResumeGame() {
		Time.timeScale = 1;
	}

}
