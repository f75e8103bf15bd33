// Stand-in for the in-game log window (Reporter), not that tool: it keeps the lines Debug.Log
// writes, and OnGUIDraw draws their count into its window, which the host prints.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    readonly List<string> lines = new List<string>();
    public string window = "";

    void Awake() => Application.logMessageReceived += lines.Add;

    void OnDestroy() => Application.logMessageReceived -= lines.Add;

    public void OnGUIDraw() => window = "log window: " + lines.Count + " lines";
}
