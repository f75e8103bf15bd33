/*
 * Enables a platform's collider only while the player is above it, and deactivates the platform
 * once the camera is 20 units past it.
 */
using UnityEngine;

public class CheckForEnableCollider : MonoBehaviour
{
    private BoxCollider2D box2D;
    public Transform playerTrans;
    public Transform cameraTrans;
    private Transform trans;
    private float offsetY = 0.5f;

    void Awake()
    {
        box2D = GetComponent<BoxCollider2D>();
        trans = transform;
    }

    void Update()
    {
        // Between the two thresholds nothing changes: a platform at y 2 enables above player y 2.4
        // and disables below 1.4.
        if (playerTrans.position.y + 0.1f > trans.position.y + offsetY)
        {
            box2D.enabled = true;
        }
        else if (playerTrans.position.y + 0.1f < trans.position.y - offsetY)
            box2D.enabled = false;
        if (cameraTrans.position.x > trans.position.x + 20f)
            gameObject.SetActive(false);
    }

    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        enabled = false;
        Destroy(this);
    }
}
