/*
 * Raises the static getCC event whenever any trigger collider enters this object.
 */
using UnityEngine;

public class ItemCC : MonoBehaviour {
    public delegate void GetCC();
    public static event GetCC getCC;
    
    void OnTriggerEnter2D() {
        getCC();
    }
}
