using System;
using UnityEngine;

/// <summary>
/// Hands the last screenshot to a network's share link as a PNG data URL; each post counts
/// toward the PostPhoto mission.
/// </summary>
public static class SocialShare
{
    public static void PostScreenWithInstagram()
    {
        Post("instagram://library?AssetPath=");
    }

    public static void PostWithFacebook()
    {
        Post("https://www.facebook.com/sharer/sharer.php?u=");
    }

    public static void PostScreenWithTwitter()
    {
        Post("https://twitter.com/intent/tweet?url=");
    }

    static void Post(string shareLink)
    {
        string image = "data:image/png;base64," + Convert.ToBase64String(ScreenShotMaker.getLastScreenShotBytes);
        Application.OpenURL(shareLink + Uri.EscapeDataString(image));
        MissionSystem.Mission.IncrementMissionProgress(MissionSystem.Types.PostPhoto);
    }
}
