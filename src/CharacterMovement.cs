/*
 * Moves its object by a fixed offset every physics step. It stops on a loss, and on a win only
 * when the object is not tagged Player. The main camera can be re-enabled by Start.start.
 */
using UnityEngine;

public class CharacterMovement : MonoBehaviour {	

	public Vector3 moveSpeed;
	private Transform trans;

    void Awake()
    {
        trans = transform;
        CharacterInteract.gameOver += Gameover;
        if (gameObject == Camera.main.gameObject)
            Start.start += StartGame;
    }

    void FixedUpdate()
    {
        trans.localPosition += moveSpeed;
    }

    void Gameover(bool win)
    {
        if (!win || !gameObject.CompareTag("Player"))
            enabled = false;
    }

    void StartGame()
    {
        enabled = true;
    }

    void MakeStepSound()
    {
        SoundManager.soundManager.MakeStepSound();
    }
}
