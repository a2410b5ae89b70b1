using UnityEngine;

/// <summary>
/// Reports the best distance to the platform's leaderboard and opens it.
/// </summary>
public class SocialObject
{
    private const string leaderboardId = "BEST_DISTANCE";

    private static SocialObject instance;
    public static SocialObject getInstance
    {
        get
        {
            if (instance == null)
                instance = new SocialObject();
            // Signs the local user in on first use, and again whenever nobody is signed in.
            if (!Social.localUser.authenticated)
                Social.localUser.Authenticate((bool success) => Debug.Log("SocialObject signed in " + success));
            return instance;
        }
    }

    public void ReportScore(int score)
    {
        Social.ReportScore(score, leaderboardId, (bool success) => Debug.Log("SocialObject score " + score + " reported " + success));
    }

    public void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }
}
