/*
 * Any trigger contact starts the clap animation. If the character is full size, it also fires
 * "Destroyed" and shows the effect.
 */
using UnityEngine;

public class TrapClap : MonoBehaviour {

	Animator anim;
	public CharacterState csScript;
	public GameObject effectDestroyed;

	void Awake() {

		anim = GetComponent<Animator>();

	}

	void OnTriggerEnter2D() {

		anim.enabled = true;

		if (!csScript.isSmall) {
			anim.SetTrigger("Destroyed");
			effectDestroyed.SetActive(true);
		}

	}

}
