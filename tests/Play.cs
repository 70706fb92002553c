using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty saved settings, normal time and an unpaid store, and plays frames of
/// 0.02 s through the engine stand-in.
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
    }

    protected static void Build(Action build)
    {
        Host.Builder = _ => build();
        Host.Load("Test");
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Host.Frame();
    }

    protected static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
