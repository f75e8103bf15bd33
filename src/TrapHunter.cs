/*
 * On contact the hunter plays "Catch" if the character is small. If it is full size, the hunter
 * plays "Kick" with the kick effect and breaking sound. Catched, which this class never calls,
 * shows the fight effect and hides child.
 */
using UnityEngine;

public class TrapHunter : MonoBehaviour {

	Animator anim;
	public GameObject effectFight;
	public CharacterState csScript;
	public GameObject child;
	public GameObject effectKick;
	private int Catch;
	private int Kick;

	/// <summary>
	/// Trigger names are hashed once so that SetTrigger gets ints each time.
	/// </summary>
	void Awake() {

		anim = GetComponent<Animator>();
		Catch = Animator.StringToHash("Catch");
		Kick = Animator.StringToHash("Kick");
	
	}

	void OnTriggerEnter2D() {

		if (csScript.isSmall) {
			anim.SetTrigger(Catch);
		} else {
			anim.SetTrigger(Kick);

			effectKick.SetActive(true);
			SoundManager.soundManager.MakeBrokenSound();
		}

	}

	void Catched() {

		effectFight.SetActive(true);
		child.SetActive(false);

	}

}
