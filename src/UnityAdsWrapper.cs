using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;

public static class UnityAdsWrapper
{
    [RuntimeInitializeOnLoadMethod]
    private static void Init()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
    }

    /// <summary>
    /// The callback runs only when the ad was watched to the end; a skipped or failed ad gives
    /// nothing.
    /// </summary>
    public static void Show(UnityAction callback)
    {
        Debug.Log("UnityAdsWrapper Trying to show ad");
        Advertisement.Show(new ShowOptions { resultCallback = (ShowResult result) =>
        {
            if (result == ShowResult.Finished)
                callback();
        } });
    }
}
