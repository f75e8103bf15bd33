/*
 * Slides a background piece left by speed every physics step; when it leaves view it jumps to 15
 * units right of otherBack, so two pieces leapfrog. The start event of Start enables it, and
 * gameOver stops and unparents it.
 */
using UnityEngine;

public class MovingBackground : MonoBehaviour {
    public float speed;
    private Transform trans;
    public Transform otherBack;
    
    void Awake() {
        CharacterInteract.gameOver += StopMoving;
        trans = transform;
        Start.start += StartGame;
    }
    
    void FixedUpdate() {
        trans.Translate(-speed ,0 ,0);
    }
    
    void OnBecameInvisible() {
        try
        {
            trans.localPosition = new Vector3(otherBack.localPosition.x + 15f,trans.localPosition.y,trans.localPosition.z);
        }
        catch
        {}
    }
    
    void StopMoving(bool win) {
        enabled = false;
        trans.parent = null;
    }
    
    void StartGame() {
        enabled = true;
    }
}
