using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the host with a player's commands and returns what it printed.</summary>
static class Play
{
    /// <summary>Into level 1; the hero runs from x = -6 at 6 a second, and dies in the water at about 16 s.</summary>
    public static readonly string[] Level1 = { "tap Play", "tap Level 1" };
    /// <summary>Level 1, over the water.</summary>
    public static readonly string[] OverWater = Level1.Concat(new[] { "wait 16.05", "down Jump" }).ToArray();
    /// <summary>Level 1, over the water and up to the LAK: big until about x 150.</summary>
    public static readonly string[] Big = OverWater.Concat(new[] { "wait 1", "down Jump" }).ToArray();

    public static readonly string Folder = Path.Combine(Path.GetTempPath(), "runner-tests");
    static readonly StringWriter output = new StringWriter();

    // Keeps the tests' prefs file apart from a player's.
    static Play() => Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);

    /// <summary>What a fresh program finds: prefs erased, billing not yet connected.</summary>
    public static void Fresh()
    {
        ObscuredPrefs.DeleteAll();
        InAppPurcharse.ListnersAdded = false;
        AndroidInAppPurchaseManager.ActionProductPurchased = AndroidInAppPurchaseManager.ActionProductConsumed = null;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished = AndroidInAppPurchaseManager.ActionRetrieveProducsFinished = null;
        AndroidInAppPurchaseManager.paid.Clear();
        BaseAndroidPopup.open = null;
    }

    /// <summary>Starts the host on the prefs as they are, then runs the commands.</summary>
    public static string Boot(params string[] commands)
    {
        Console.SetOut(output);
        Host.Begin();
        return Run(commands);
    }

    public static string Start(params string[] commands)
    {
        Fresh();
        return Boot(commands);
    }

    public static string Run(params string[] commands)
    {
        foreach (var c in commands)
            Host.Run(c);
        var printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    public static GameObject Obj(string name) => Engine.objects.First(o => o.name == name);

    public static T Get<T>(string name) where T : class => Obj(name).GetComponent<T>();

    public static bool Active(string name) => Engine.objects.Any(o => o.name == name && o.activeInHierarchy);

    public static string Scene => Application.loadedLevelName;

    public static GameObject Hero => Obj("Hero");

    public static CharacterState State => Get<CharacterState>("Hero");

    public static int Int(string key) => ObscuredPrefs.GetInt(key);

    public static bool Bool(string key) => ObscuredPrefs.GetBool(key);

    /// <summary>How far the camera moves off its height 3 while the seconds play.</summary>
    public static float Shake(float seconds, out string log)
    {
        float shake = 0;
        log = "";
        for (float t = 0; t < seconds; t += 0.05f)
        {
            log += Run("wait 0.05");
            shake = Math.Max(shake, Math.Abs(Obj("Main Camera").transform.position.y - 3));
        }
        return shake;
    }

    public static int Count(string log, string line) => log.Split('\n').Count(l => l.TrimEnd('\r') == line);
}
