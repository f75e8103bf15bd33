/*
 * When any trigger enters, plays the Jumped animation and the frog sound, then calls JumpFrog on
 * cmScript; the animator starts once visible and the frog deactivates on leaving view.
 */
using UnityEngine;

public class Frog : MonoBehaviour {
    public CharacterState cmScript ;
    private Animator anim;
    void Awake() {
        anim = GetComponent<Animator>();
    }
    
    void OnTriggerEnter2D() {
        BeJumped();
        cmScript.JumpFrog();
    }
    
    void OnBecameVisible() {
        anim.enabled = true;
    }
    
    void OnBecameInvisible() {
        gameObject.SetActive(false);
    }

    void BeJumped() {
        anim.SetTrigger("Jumped");
        SoundManager.soundManager.MakeFrogSound();
    }
}
