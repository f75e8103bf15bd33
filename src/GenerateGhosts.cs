/*
 * Holds a ghost object and heightDest values, with no behaviour of its own.
 */
using UnityEngine;

public class GenerateGhosts : MonoBehaviour {
    public GameObject ghost;
    public float[] heightDest;
}
