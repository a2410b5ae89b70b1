// Stand-in for the Vungle ads SDK (no ad network here): once initialised an advert is always
// available, and playing one reports its start and then a completed view at once.
using System;

public class AdFinishedEventArgs
{
    public bool IsCompletedView;
}

public static class Vungle
{
    public static event Action onAdStartedEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    static bool initialised;

    public static void init(string androidAppId, string iosAppId)
    {
        initialised = true;
    }

    public static bool isAdvertAvailable()
    {
        return initialised;
    }

    public static void playAd(bool incentivized, string user, int orientation)
    {
        if (!initialised)
            return;
        if (onAdStartedEvent != null)
            onAdStartedEvent();
        if (onAdFinishedEvent != null)
            onAdFinishedEvent(new AdFinishedEventArgs { IsCompletedView = true });
    }
}
