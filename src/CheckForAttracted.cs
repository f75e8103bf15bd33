/*
 * Switches an item from idling to moving toward the collector once it comes within range. This
 * check runs only while the item is visible.
 */
using UnityEngine;

public class CheckForAttracted : MonoBehaviour {

    Transform trans;
    public Transform ccPos;
    public float attractedDistance;

    void Awake()
    {
        trans = transform;
        ItemCC.getCC += BeAttracted;
    }

    void Update() 
    {
        // The x gap is signed: an item at x 12 with the collector at x 10 and distance 3 is
        // attracted (2 ≤ 3), as is any item behind the collector.
        if (trans.position.x - ccPos.position.x <= attractedDistance)
        {
            GetComponent<FlyIdle>().enabled = false;
            GetComponent<MoveToward>().enabled = true;
            this.enabled = false;
        }
    }

    void OnBecameVisible()
    {
        if (ccPos.gameObject.activeSelf)
        {
            this.enabled = true;
        }
    }

    void BeAttracted() 
    {
        if (GetComponent<SpriteRenderer>().isVisible)
            this.enabled = true;
    }

    void OnBecameInvisible() 
    {
        this.enabled = false;
        ItemCC.getCC -= BeAttracted;
        Destroy(this);
    }

    void OnDestroy()
    {
        ItemCC.getCC -= BeAttracted;
    }
}
