/*
 * Wanders the object around its starting local position until durationTime runs out, then
 * deactivates it; targets are random points within 2 units on x and y, and disabling raises
 * stopAttractCoin.
 */
using System.Collections;
using UnityEngine;

public class CoinCollector : MonoBehaviour {
    public delegate void StopAttractCoin();
    public event StopAttractCoin stopAttractCoin;
    [SerializeField]
    private float durationTime = 0;
    private Vector3 originPos,destPos;
    private Transform ccTrans;
    public float speed;
    
    void Awake() {
        ccTrans = transform;
    }
    
    IEnumerator Start() {
        originPos = ccTrans.localPosition;
        SetDestPos();
        yield return new WaitForSeconds(durationTime);
        gameObject.SetActive(false);
    }
    
    void Update() {
        ccTrans.localPosition = Vector3.MoveTowards(ccTrans.localPosition, destPos,speed * Time.deltaTime);
        // MoveTowards lands exactly on destPos once it is within reach, so this equality reliably
        // triggers the next target.
        if(transform.localPosition == destPos) {
            SetDestPos();
        }
    }
    
    void SetDestPos() {
        destPos = originPos + new Vector3(Random.Range(-2.0f,2.0f),Random.Range(-2.0f,2.0f),0);
    }
    
    void OnDisable() {
        try{stopAttractCoin();}catch{}
    }
}
