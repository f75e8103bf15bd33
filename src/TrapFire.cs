/*
 * A ghost, or a player at full size, puts the fire out: the flame goes off, the smoke comes on,
 * and the collider is disabled so this happens only once.
 */
using UnityEngine;

public class TrapFire : MonoBehaviour {

	public GameObject flame;
	public GameObject smoke;
	public CharacterState csScript;

	void OnTriggerEnter2D(Collider2D col) {

		if (col.CompareTag("Ghost") || (col.CompareTag("Player") && !csScript.isSmall)) {
			flame.SetActive(false);
			smoke.SetActive(true);
			GetComponent<BoxCollider2D>().enabled = false;
		}

	}

	/// <summary>
	/// Leaving the view destroys only this component, not the game object, so flame and smoke keep
	/// their state.
	/// </summary>
	void OnBecameInvisible() {
		Destroy(this);
	}

}
