// Stand-in for the ConsoliAds ads SDK: no ad network is reached. An ad prints what it would show,
// and the rewarded video is a blank one that counts as watched at once.
using System;
using System.Linq;
using UnityEngine;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();

    /// <summary>Raised when a rewarded video has been watched to its end.</summary>
    public static Action onRewardedVideoAdShownEvent;

    public string rateUsURL = "https://example.com/rate-us";
    public string moreFunURL = "https://example.com/more-games";

    public void HideBanner() => Debug.Log("Ad: banner hidden");
    public string RateUsURL() => rateUsURL;
    public string MoreFunURL() => moreFunURL;
}

public static class ConsoliPELDERIXUtills
{
    /// <summary>Holds once the remove-ads product has been bought.</summary>
    public static bool areAdsRemoved() => PELDERIXInAppPurchases.bought.Any(id => id.EndsWith(".removeads"));

    public static void showAd(int scene) => Debug.Log("Ad: interstitial " + scene);
    public static void showBanner() => Debug.Log("Ad: banner");

    public static void showRewardedVideo()
    {
        Debug.Log("Ad: rewarded video");
        ConsoliAds.onRewardedVideoAdShownEvent?.Invoke();
    }
}
