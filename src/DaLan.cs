/*
 * Keeps a death zone and a standable area at fixed offsets from a moving rock. It enables rock
 * physics, the rock sound and this script only while the rock is on screen.
 */
using UnityEngine;

public class DaLan : MonoBehaviour {

	public Transform deathTrans;
	public Transform standableTrans;
	
	Vector3 posDeath;
	Vector3 posStandable;

	Transform trans;

	void Awake() {

		trans = transform;

	}

	/// <summary>
	/// Offsets are taken once in Start, so both transforms must be placed in the scene where they
	/// should sit relative to the rock.
	/// </summary>
	void Start () {

		posDeath = deathTrans.position - trans.position;
		posStandable = standableTrans.position - trans.position;

	}
	
	void Update () {

		deathTrans.position = trans.position + posDeath;
		standableTrans.position = trans.position + posStandable;
	
	}

	void OnBecameVisible() {

		GetComponent<Rigidbody2D>().isKinematic = false;
		SoundManager.soundManager.StartRockSound();

		enabled = true;

	}

	/// <summary>
	/// Off screen the body turns kinematic, which holds it still until it becomes visible again.
	/// </summary>
	void OnBecameInvisible() {

		GetComponent<Rigidbody2D>().isKinematic = true;
		SoundManager.soundManager.StopRockSound();

		enabled = false;

	}

}
