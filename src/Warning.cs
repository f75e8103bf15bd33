/*
 * Once a second, checks every arrow in listArrow and, for any whose x lies less than
 * distanceToWarning ahead of this object, including ones already behind, runs a two-second warning
 * at the arrow's height and drops it from the list. gameOver stops all coroutines, including this
 * polling loop, and hides the warning.
 */
using System.Collections;
using UnityEngine;

public class Warning : MonoBehaviour {
    public float distanceToWarning;
    public GameObject[] child;
    public System.Collections.Generic.List<Transform> listArrow = new System.Collections.Generic.List<Transform>();
    
    void Awake() {
        CharacterInteract.gameOver += Gameover;
    }
    
    IEnumerator Start() {
        while (true) {
            // Walking backwards lets Remove take items out without skipping the next one.
            for (int i = listArrow.Count - 1; i >= 0; i--) {
                if(listArrow[i].position.x - transform.position.x < distanceToWarning ) {
                    StartCoroutine(TurnWarningOn(listArrow[i]));
                    listArrow.Remove(listArrow[i]);  
                }
            }
            yield return new WaitForSeconds(1);
        }
    }
    
    IEnumerator TurnWarningOn(Transform arrowPos) {
        transform.position = new Vector3(transform.position.x,arrowPos.position.y,0);
        SoundManager.soundManager.StartWarningSound();
        TurnOnOff(true);
        yield return new WaitForSeconds(2);
        TurnOnOff(false);
        SoundManager.soundManager.StopWarningSound();
    }
    
    void TurnOnOff(bool on) {
        child[0].SetActive(on);
        child[1].SetActive(on);
        GetComponent<Animator>().enabled = on;
    }
    
    void Gameover(bool win) {
        StopAllCoroutines();
        TurnOnOff(false);
        SoundManager.soundManager.StopWarningSound();
    }
}
