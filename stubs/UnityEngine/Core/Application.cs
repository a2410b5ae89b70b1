// Stand-in for the Unity engine's Application and SceneManagement (no Unity here): an Android device; scenes are the builders registered with Host.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxEditor = 16 }

    public enum SystemLanguage { Belarusian = 3, English = 10, Estonian = 11, Latvian = 24, Lithuanian = 25, Russian = 30, Ukrainian = 38, Unknown = 42 }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// Fixed at Android, where Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath { get { return Host.persistentDataPath; } }
        public static string version { get { return typeof(Object).Assembly.GetName().Version.ToString(3); } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture)) culture = culture.Parent;
                return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.English;
            }
        }

        /// <summary>
        /// Only records the address in Host.lastUrl, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Host.lastUrl = url; }
        /// <summary>
        /// Only sets Host.quitRequested, where Unity closes the player.
        /// </summary>
        public static void Quit() { Host.quitRequested = true; }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation { sceneName = name, frame = Time.frameCount, progress = 0.9f };
            Engine.loads.Add(op);
            return op;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Present for the scripts' using directives; the scenes load through Application.LoadLevelAsync.</summary>
    public static class SceneManager { }
}
