/*
 * On trigger contact while the character is full size, starts the trap's Animator and stops its
 * MoveDirection movement.
 */
using UnityEngine;

public class TrapArrowMove : MonoBehaviour {

	public CharacterState csScript;

	void OnTriggerEnter2D() {

		if (!csScript.isSmall) {
			GetComponent<Animator>().enabled = true;
			GetComponent<MoveDirection>().enabled = false;
		}

	}

}
