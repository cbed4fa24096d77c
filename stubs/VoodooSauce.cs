// Stand-in for the VoodooSauce ad SDK: each call is printed; a rewarded video is always available.
using System;

public static class VoodooSauce
{
    public static void SetInterstitialAdsDisplayConditions(int delayInSecondsBeforeFirstInterstitial, int delayInSecondsBetweenInterstitials, int gamesPlayedBeforeFirstInterstitial)
    {
        Print("SetInterstitialAdsDisplayConditions(" + delayInSecondsBeforeFirstInterstitial + ", " + delayInSecondsBetweenInterstitials + ", " + gamesPlayedBeforeFirstInterstitial + ")");
    }

    public static void ShowBanner(Action onShown)
    {
        Print("ShowBanner()");
        if (onShown != null)
        {
            onShown();
        }
    }

    public static void HideBanner()
    {
        Print("HideBanner()");
    }

    public static void HideCrossPromo()
    {
        Print("HideCrossPromo()");
    }

    public static bool IsRewardedVideoAvailable()
    {
        Print("IsRewardedVideoAvailable() = true");
        return true;
    }

    public static string GetPlayerCohort()
    {
        Print("GetPlayerCohort() = \"\"");
        return "";
    }

    private static void Print(string text)
    {
        Console.WriteLine("voodoo: " + text);
    }
}
