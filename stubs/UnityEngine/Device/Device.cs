// Stand-in for the Unity engine's Screen, SystemInfo and Handheld (no Unity here): a 1080x1920 phone the host can resize.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class SystemInfo
    {
        /// <summary>A stable id of this machine (hash of its name), as a device id is.</summary>
        public static readonly string deviceUniqueIdentifier =
            BitConverter.ToString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "").ToLowerInvariant();
        public static bool supportsImageEffects => true;
    }

    public static class Handheld
    {
        /// <summary>How many times Vibrate was called (read by the host).</summary>
        public static int vibrateCount;
        public static void Vibrate() { vibrateCount++; }
    }
}
