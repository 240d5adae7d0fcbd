// Stand-in for the Unity engine: Application (paths under EngineHost.Root, platform facts from the running machine).
using System;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        public static string dataPath => EngineHost.UnderRoot("Assets", false);
        public static string streamingAssetsPath => EngineHost.UnderRoot("Assets/StreamingAssets", false);
        public static string persistentDataPath => EngineHost.UnderRoot(".persistent", true);
        public static string temporaryCachePath => EngineHost.UnderRoot(".cache", true);

        public static RuntimePlatform platform =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer :
            RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static bool isPlaying => true;
        public static bool isFocused => true;
        public static string version => "1.0";
        public static string unityVersion => "2019.4.0f1";
        public static string identifier => "com.example.game";
        public static string bundleIdentifier => identifier;
        public static string productName => "Game";
        public static string companyName => "DefaultCompany";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static NetworkReachability internetReachability =>
            NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture;
                switch (c.TwoLetterISOLanguageName)
                {
                    case "ja": return SystemLanguage.Japanese;
                    case "en": return SystemLanguage.English;
                    case "ko": return SystemLanguage.Korean;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "es": return SystemLanguage.Spanish;
                    case "zh": return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static event Action quitting;

        /// <summary>Does not end the process: sets EngineHost.QuitRequested and raises quitting.</summary>
        public static void Quit() { Quit(0); }
        public static void Quit(int exitCode)
        {
            if (EngineHost.QuitRequested) return;
            EngineHost.QuitRequested = true;
            PlayerPrefs.Save();
            quitting?.Invoke();
        }

        /// <summary>Opens nothing; logs the address.</summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }
}
