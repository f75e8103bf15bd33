// Replacement for the iTween tweening library, not that library: ValueTo only, which sends the
// onupdate message to the target every frame with the value going from "from" to "to" over "time"
// seconds of scaled time, the last one exactly "to".
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    static readonly List<iTween> running = new List<iTween>();
    float from, to, time, elapsed;
    string onupdate;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.from = Convert.ToSingle(args["from"]);
        tween.to = Convert.ToSingle(args["to"]);
        tween.time = Convert.ToSingle(args["time"]);
        tween.onupdate = (string)args["onupdate"];
        running.Add(tween);
    }

    /// <summary>Ends every running tween.</summary>
    public static void Stop()
    {
        foreach (var tween in running)
        {
            tween.enabled = false;
            Destroy(tween);
        }
        running.Clear();
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        bool done = elapsed >= time;
        // The value is a float whatever the type of "from" and "to".
        gameObject.SendMessage(onupdate, done ? to : from + (to - from) * elapsed / time);
        if (done)
        {
            running.Remove(this);
            enabled = false;
            Destroy(this);
        }
    }
}
