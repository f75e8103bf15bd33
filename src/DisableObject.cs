/*
 * Deactivates its own GameObject whenever EventDisableObject is invoked.
 */
using UnityEngine;

public class DisableObject : MonoBehaviour
{
    void EventDisableObject() {
        gameObject.SetActive(false);
    }
}
