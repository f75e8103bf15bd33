/*
 * Enables the Animator 0.2 seconds after the object starts.
 */
using System.Collections;
using UnityEngine;

public class ActiveTextLevel : MonoBehaviour
{
	IEnumerator Start() {
		yield return new WaitForSeconds(0.2f);
		GetComponent<Animator>().enabled = true;
	}
}
