/*
 * On any 2D trigger contact it ends the level on the character, starts GameController's delayed
 * win canvas and plays the win sound.
 */
using UnityEngine;

public class Finish : MonoBehaviour {
	public GameController gcScript;
	public CharacterInteract ciScript;

	void OnTriggerEnter2D()
	{
		ciScript.FinishLevel();
		StartCoroutine(gcScript.FinishLevel());
		SoundManager.soundManager.MakeWinSound();
	}
}
