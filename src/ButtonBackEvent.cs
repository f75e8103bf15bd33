/*
 * Handles the Escape key by stepping back through scenes, and in gameplay scenes pauses through
 * CanvasController unless a result canvas is showing.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ButtonBackEvent : MonoBehaviour {
    // Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            // Scene 0 quits, 1 loads 0 and 2 loads 1; any higher index counts as gameplay.
            switch (Application.loadedLevel)
            {
            case 0:
                Application.Quit();
                break;
            case 1:
                Application.LoadLevel(0);
                break;
            case 2:
                Application.LoadLevel(1);
                break;
            default:
                try
                {
                    CanvasController ccScript = GetComponent<CanvasController>();
                    //Prevent read the click back event when win or lose 
                    if (ccScript.canvasLose.activeSelf || GetComponent<GameController>().canvasWin.activeSelf) { break;}
                    // Both components are fetched from this object, so it must also carry
                    // CanvasController and GameController.
                    ccScript.PauseGame();
                }
                catch (System.Exception)
                {
                    throw;
                }
                break;
            }
        }
	}
}
