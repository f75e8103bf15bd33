/*
 * Turns on the Animator when the renderer comes into view, so objects can start with animation
 * off.
 */
using UnityEngine;

public class EnableAnimatorOnVisible : MonoBehaviour {
	void OnBecameVisible()
	{
		GetComponent<Animator>().enabled = true;
	}
}
