/*
 * Shakes the object vertically after Vibrate, raised by VibrateOnDeCollision, or PlayerVibrate:
 * Update moves y along cos(phase) times an amplitude that falls linearly to zero, then disables
 * itself.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class VibrateCam : MonoBehaviour {
    [SerializeField]
    private float duration = 0.2f;
    [SerializeField]
    private float amplitudeMax = 0.5f;
    private float angularSpeed = 90;
    private float phaseInitial = 90;
    private float amplitudeRestoreSpeed = 1;
    private float originalY, amplitude, phase;
    private Transform trans;
    private Vector3 p;
    float y;
    
    void Awake() {
        VibrateOnDeCollision.vibrate += Vibrate;
        // Decay rate that empties the full amplitude in duration; 0.5 over 0.2 s gives 2.5 per
        // second, so the 0.3 of PlayerVibrate ends after 0.12 s.
        amplitudeRestoreSpeed = amplitudeMax/duration;
        trans = transform;
    }
    
    void Update() {
        if(amplitude == 0) {
            enabled = false;
            return;
        }
        amplitude -= amplitudeRestoreSpeed * Time.deltaTime;
        if(amplitude < 0) {amplitude = 0;}
        phase += angularSpeed * Time.deltaTime;
        // On the last frame the amplitude is zero, leaving y exactly at originalY.
        y = originalY + Mathf.Cos(phase) * amplitude;
        p = trans.position;
        p.y = y;
        trans.position = p;
    }
    
    public void Vibrate() {
        amplitude = amplitudeMax;
        phase = phaseInitial;
        originalY = trans.position.y;//fix in update
        enabled = true;
    }
    
    public void PlayerVibrate() {
        amplitude = 0.3f;
        phase = phaseInitial;
        originalY = trans.position.y;//fix in update
        enabled = true;
    }
}
