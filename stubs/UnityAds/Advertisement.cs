// Stand-in for the Unity Ads SDK (no ad network here): once initialised every ad plays through
// at once and reports Finished; before that it reports Failed.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialised;

        public static void Initialize(string gameId)
        {
            initialised = true;
        }

        public static void Show(ShowOptions options)
        {
            options.resultCallback(initialised ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
