// Stand-in for the AdColony ads SDK (no ad network here): a video is available in every zone
// given to Configure and plays through at once; any other zone shows nothing.
using System;
using System.Collections.Generic;

public static class AdColony
{
    public static Action<bool> OnVideoFinished;

    static List<string> zones = new List<string>();

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        zones.AddRange(zoneIds);
    }

    public static bool IsVideoAvailable(string zoneId)
    {
        return zones.Contains(zoneId);
    }

    public static void ShowVideoAd(string zoneId)
    {
        if (OnVideoFinished != null)
            OnVideoFinished(IsVideoAvailable(zoneId));
    }
}
