using UnityEngine;
using UnityEngine.Events;

public static class AdColonyControls
{
    public static UnityEvent OnAdFinishedEvent = new UnityEvent();

    private const string zoneId = "YOUR_ADCOLONY_ZONE_ID";

    /// <summary>
    /// Runs automatically once the scene loads, so the zone is configured before any ad is asked for.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    private static void Init()
    {
        AdColony.Configure(Application.version, "YOUR_ADCOLONY_APP_ID", zoneId);
        AdColony.OnVideoFinished = OnVideoFinished;
    }

    public static void ShowAd(UnityAction callback)
    {
        Debug.Log("AdColonyControls Trying to show ad");
        // Only the latest callback runs, as in VungleControls.
        OnAdFinishedEvent.RemoveAllListeners();
        OnAdFinishedEvent.AddListener(callback);
        AdColony.ShowVideoAd(zoneId);
    }

    private static void OnVideoFinished(bool adWasShown)
    {
        Debug.Log("AdColonyControls ad finished " + adWasShown);
        if (adWasShown)
            OnAdFinishedEvent.Invoke();
    }

    public static bool isAdvertAvailable
    {
        get { return AdColony.IsVideoAvailable(zoneId); }
    }
}
