/*
 * Moves a UI marker in proportion to the player's progress toward dichPos, and stops updating when
 * gameOver fires.
 */
using UnityEngine;

public class ProgressMove : MonoBehaviour {
    public RectTransform imagePosition;
    public Transform playerPos, dichPos;
    private float length,currentDistance, unitLength;
    void Awake() {
        CharacterInteract.gameOver += Gameover;
    }
    
    void Start() {
        length = dichPos.position.x - playerPos.position.x;
        // Scales world distance to a 0 to 363 marker range; with length 100, unitLength is 3.63,
        // so 40 units covered puts the marker at 145.2.
        unitLength = 363/length;
    }
    
    void Update() {
        UpdateProgress();
    }
    
    void UpdateProgress() {
        currentDistance= length - (dichPos.position.x - playerPos.position.x);
        imagePosition.anchoredPosition3D = new Vector3(unitLength * currentDistance , 0, 0);
    }
    
    void Gameover(bool win) {
        enabled = false;
    }
}
