/*
 * On hitting an object on layer 11 or 9, raises the static vibrate event, vibrates the device when
 * VibrateOn is set, shows surface and makes its own body kinematic.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class VibrateOnDeCollision : MonoBehaviour {
    public delegate void Vibrate();
    public static event Vibrate vibrate;
    public GameObject surface;
    
    void OnCollisionEnter2D(Collision2D col) {
        if (col.gameObject.layer == 11 || col.gameObject.layer == 9) {
            vibrate();
            if (ObscuredPrefs.GetBool("VibrateOn")) {Handheld.Vibrate();}
            surface.SetActive(true);
            GetComponent<Rigidbody2D>().isKinematic = true;
        }
    }
    
    void OnDestroy() {
        vibrate = null;
    }
}
