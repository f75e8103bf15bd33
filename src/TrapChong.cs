/*
 * When anything enters the trigger while the character is full size, swaps in the destroyed sprite
 * and restarts the destruction effect at the trap's position.
 */
using UnityEngine;

public class TrapChong : MonoBehaviour {

	public Sprite spriteDestroyed;
	public GameObject effectDestroyed;
	public CharacterState csScript;
	
	void OnTriggerEnter2D() {

		if (!csScript.isSmall) {
			GetComponent<SpriteRenderer>().sprite = spriteDestroyed;
			// Deactivating first makes an active effect play again.
			effectDestroyed.SetActive(false);
			effectDestroyed.transform.position = transform.position;
			effectDestroyed.SetActive(true);
		}

	}

}
