using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty saved settings, normal time and an unpaid store, builds the
/// example's scenes and plays frames of 0.02 s through the engine stand-in.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        PELDERIXInAppPurchases.pays = false;
        PELDERIXInAppPurchases.bought.Clear();
        ConsoliAds.onRewardedVideoAdShownEvent = null;
        Scenes.Register();
    }

    /// <summary>Loads the scene and runs its first frame.</summary>
    protected static void Load(string scene)
    {
        Host.Load(scene);
        Host.Frame();
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Host.Frame();
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static string Text(Transform holder, int child) => holder.GetChild(child).GetComponent<Text>().text;

    protected static string Printed(Action action)
    {
        var console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { action(); } finally { Console.SetOut(console); }
        return printed.ToString();
    }
}
