/*
 * Wraps the Vungle ad SDK: Init registers start and finish handlers at load, ShowAd plays an ad,
 * audio is muted while the ad runs, and the caller's callback runs when it ends.
 */
using UnityEngine;
using UnityEngine.Events;

public static class VungleControls
{
    public static UnityEvent OnAdFinishedEvent = new UnityEvent();

    [RuntimeInitializeOnLoadMethod]
    private static void Init()
    {
        Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID");
        Vungle.onAdFinishedEvent += (AdFinishedEventArgs obj) => OnAdFinished();
        Vungle.onAdStartedEvent += () => OnAdStarted();
    }

    public static void ShowAd(UnityAction callback)
    {
        Debug.Log("VungleControls Trying to show ad");
        // Clearing the listeners first means only the latest caller's callback runs when an ad
        // finishes.
        OnAdFinishedEvent.RemoveAllListeners();
        OnAdFinishedEvent.AddListener(callback);
        Vungle.playAd(false, string.Empty, 6);
    }

    private static void OnAdStarted()
    {
        Debug.Log("VungleControls ad started");
        AudioListener.volume = 0f;
    }

    private static void OnAdFinished()
    {
        Debug.Log("VungleControls ad finished");
        OnAdFinishedEvent.Invoke();
        // Volume is set back to 1 after the callbacks run, not to any level set before the ad.
        AudioListener.volume = 1f;
    }

    public static bool isAdvertAvailable
    {
        get { return Vungle.isAdvertAvailable(); }
    }
}
