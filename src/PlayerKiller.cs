/*
 * On contact with a Player-tagged collider it kills the character, places the splash effect at the
 * player's x and 1.7 above this object, and plays the water sound.
 */
using UnityEngine;

public class PlayerKiller : MonoBehaviour {

	public Transform effectBanNuoc;
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.CompareTag("Player"))
		{
			CharacterInteract ciScript = col.GetComponent<CharacterInteract>();
			ciScript.Die();
			effectBanNuoc.position = new Vector3(col.transform.position.x, transform.position.y + 1.7f,0);
			effectBanNuoc.gameObject.SetActive(true);
			SoundManager.soundManager.MakeWaterSound();
		}
	}
}
