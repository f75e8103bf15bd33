/*
 * Forwards each OnGUI call to the Reporter on the same object for drawing.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour
{
    Reporter reporter;

    // Use this for initialization
    void Awake () 
    {
        reporter = GetComponent<Reporter>();
    }

    void OnGUI()
    {
        reporter.OnGUIDraw();
    }
}
