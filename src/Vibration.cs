/*
 * Vibrates the device only when the game's sound setting is on; the static fields are set up on
 * first use of the class, so that first use also fetches the Android activity and vibrator
 * service.
 */
using UnityEngine;

public static class Vibration
{
    public static AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    public static AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    public static AndroidJavaObject vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");

	public static void Vibrate()
	{
        if(GameManager.instance.isSoundsEnabled)
            Handheld.Vibrate();
	}
}
