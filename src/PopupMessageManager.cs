/*
 * Static gate for the rate-the-game prompt. RatePopupMessage raises OnRatePopupMessageEvent only
 * when prompts are enabled, a random roll falls within the probability, and enough real time has
 * passed since startup and since the last prompt. Disabling stores a PlayerPrefs key, and prompts
 * count as enabled only while that key is absent.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Rate notification request
/// </summary>
public sealed class PopupMessageManager {
    public static UnityEvent OnRatePopupMessageEvent = new UnityEvent();
    static float lastRatePopupMessageTime = 0;

    public static void RatePopupMessage(float probability, float minTimeFromStartup, float minTimeBetweenMessages)
    {
        Debug.Log("Rate message request");

        if (!isRateNotificationEnabled)
        {
            return;
        }

        // With int arguments Random.Range excludes the maximum, so the roll is 1 to 99. A
        // probability of 30 passes on 30 of those 99 values.
        float randomValue = UnityEngine.Random.Range(1, 100);
        bool success = randomValue <= probability && Time.realtimeSinceStartup > minTimeFromStartup && Time.realtimeSinceStartup - lastRatePopupMessageTime > minTimeBetweenMessages;
        if (success)
        {
            // The last-prompt time starts at 0, so the first prompt also needs more than
            // minTimeBetweenMessages seconds since startup.
            lastRatePopupMessageTime = Time.realtimeSinceStartup;
            OnRatePopupMessageEvent.Invoke();
        }

        Debug.Log(randomValue.ToString()+"  "+ success.ToString());
    }

    public static void DisableRatePopupNotification()
    {
        PlayerPrefs.SetInt("RATE_POPUP_NOTIFICATION", 0);
    }

    public static bool isRateNotificationEnabled { get { return !PlayerPrefs.HasKey("RATE_POPUP_NOTIFICATION"); } }
}
