/*
 * Any trigger contact makes rigidDe non-kinematic, so physics starts moving it.
 */
using UnityEngine;

public class TrapDe : MonoBehaviour {

	public Rigidbody2D rigidDe;
	
	void OnTriggerEnter2D() {

		rigidDe.isKinematic = false;

	}

}
