/*
 * Scrolls the renderer's material texture sideways over time, and freezes it by disabling the
 * component when CharacterInteract raises gameOver.
 */
using UnityEngine;

public class Background : MonoBehaviour {
    public float speed;
    private Material mat;
    
    void Awake() {
        CharacterInteract.gameOver += StopMoving;
        mat = GetComponent<Renderer>().material;
    }

    void Update() {
        mat.mainTextureOffset = new Vector2 (Time.time * speed % 1, 0);
    }
    
    void StopMoving(bool win) {
        enabled = false;
    }
    
    void StartMoving() {
        enabled = true;
    }
}
