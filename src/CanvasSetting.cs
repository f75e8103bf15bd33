/*
 * Closes the settings canvas by firing its Animator's "Close" trigger rather than deactivating it
 * directly.
 */
using UnityEngine;

public class CanvasSetting : MonoBehaviour {

	public void PressOK() {
		GetComponent<Animator>().SetTrigger("Close");
	}

}
