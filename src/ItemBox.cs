/*
 * Reacts to a trigger by showing the pickup effect and releasing its ghosts one by one, 0.1 s
 * apart, before destroying itself; while visible it keeps flipping its z rotation, and it is
 * destroyed once off screen.
 */
using System.Collections;
using UnityEngine;

public class ItemBox : MonoBehaviour {
    public GameController gcScript;
    public GameObject[] ghost;
    
    void OnTriggerEnter2D() {
        gcScript.ShowTakeItemEffect(transform);
        StartCoroutine(GenerateGhosts());
    }

    void OnBecameVisible() {
        StartCoroutine(LacLac());
    }

    void OnBecameInvisible() {
        StopAllCoroutines();
        Destroy(gameObject);
    }

    IEnumerator LacLac() {//Quay cai hop
        while(true) {
            transform.eulerAngles = new Vector3(0,0,-transform.eulerAngles.z );
            yield return new WaitForSeconds(0.1f);
        }
    }
    
    IEnumerator GenerateGhosts() {
        for (int i = 0; i < ghost.Length; i++)
        {
            ghost[i].SetActive(true);
            // Unparenting keeps each ghost alive when the box is destroyed, since Destroy also
            // removes children.
            ghost[i].transform.parent = null;
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(gameObject);//destroy the boxItem after tacking the ghosts out
    }
}
