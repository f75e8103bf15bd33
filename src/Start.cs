/*
 * Fires the static start event when anything enters this trigger, so other scripts can begin the
 * run; clearing the event on destroy drops subscribers from the old scene.
 */
using UnityEngine;

public class Start : MonoBehaviour {

	public delegate void StartGame();
	public static event StartGame start;
	void OnTriggerEnter2D()
	{
		start();
	}

	void OnDestroy()
	{
		start = null;
	}
}
