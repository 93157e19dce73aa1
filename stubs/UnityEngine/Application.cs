// Stand-in for UnityEngine.Application, Screen, SystemInfo, RuntimePlatform and NetworkReachability: a desktop player
// (platform and screen size settable by the host and tests), data kept under POKER48_DATA or a temp folder.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static bool isPlaying => true;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string identifier => "com.DefaultCompany.Poker48";
        public static string version => "1.0";
        public static string unityVersion => "2019.4.40f1";

        /// <summary>The folder named by the environment variable POKER48_DATA, else Poker48 under the temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("POKER48_DATA");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "Poker48") : dir;
            }
        }

        public static void OpenURL(string url) => Debug.Log("[Application] OpenURL " + url);

        internal static void ResetDefaults()
        {
            platform = RuntimePlatform.LinuxPlayer;
            targetFrameRate = -1;
            Screen.width = 1080;
            Screen.height = 1920;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class SystemInfo
    {
        /// <summary>Stable per machine and user: SHA-1 of both names, as hex.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static string deviceModel => "Desktop (" + RuntimeInformation.OSDescription + ")";
    }
}
