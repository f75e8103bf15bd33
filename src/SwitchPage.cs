/*
 * Pages a Scrollbar between three stops, 0, 0.5 and 1, starting on a random one. Next and previous
 * clicks pick the neighbouring stop, wrapping at the ends, and tween the value there over 0.3 s;
 * the remaining handlers load scenes or open the skin canvas.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SwitchPage : MonoBehaviour {
    private Scrollbar scrollBar;
    private float[] startValue = new float[]{0.0f, 0.5f, 1.0f};
    private float fromValue, toValue;
    public GameObject canvasSelectCharacter;

    void Awake() {
        scrollBar = GetComponent<Scrollbar>();
    }

    void Start() {
        float a = startValue[Random.Range(0,startValue.Length)];
        scrollBar.value = a;
        fromValue = a;
        toValue = a;
    }
    
    //------------Click Event
    public void PreviousPage() {
        SetValue(false);
        MoveValue();
    }
    
    public void NextPage() {
        SetValue(true);
        MoveValue();
    }
    
    void updateScrollBarValue(float vl) {
        scrollBar.value = vl;
    }
    
    void MoveValue() {
        // iTween calls updateScrollBarValue by name on each step, so renaming that method stops
        // the scroll from moving.
        Hashtable hs = iTween.Hash("from", fromValue,
                                   "to", toValue,
                                   "time", 0.3f,
                                   "onupdate", "updateScrollBarValue");

        iTween.ValueTo(gameObject, hs);
        // fromValue jumps to the target at once, so a click mid-tween continues from where the
        // scroll is heading.
        fromValue = toValue;
    }
    
    void SetValue(bool next) {
        // Exact float compares hold because these fields are only ever assigned these constants;
        // for example from 1, next wraps to 0.
        if(fromValue == 0.0f) {
            if(next) {toValue = 0.5f;}
            else {toValue = 1f;}
        }else if (fromValue == 0.5f) {
            if(next) {toValue = 1f;}
            else {toValue = 0.0f;}
        }else if(fromValue == 1) {
            if(!next) {toValue = 0.5f;}
            else {toValue = 0.0f;}
        }
    }
    
    public void StartLevel(int level) {
        Application.LoadLevel(level);
    }
    
    public void Back() {
        Application.LoadLevel(0);
    }

    public void SelectSkin() {
        canvasSelectCharacter.SetActive(true);
    }
}
