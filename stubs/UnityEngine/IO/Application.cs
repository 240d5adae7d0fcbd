// Stand-in for the Unity engine: Application (paths under EngineHost.Root, platform facts from the running machine).
using System;
using System.Globalization;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        public static string dataPath => EngineHost.UnderRoot("Assets", false);
        public static string streamingAssetsPath => EngineHost.UnderRoot("Assets/StreamingAssets", false);
        public static string persistentDataPath => EngineHost.UnderRoot(".persistent", true);

        /// <summary>
        /// Always "1.0" in this stub, while Unity returns the version set in Player Settings.
        /// </summary>
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;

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
                    // Any language outside the few above gives Unknown in this stub, while Unity
                    // has a value for each one, such as Italian.
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static event Action quitting;

        /// <summary>Does not end the process: sets EngineHost.QuitRequested and raises quitting.</summary>
        public static void Quit() { Quit(0); }
        /// <summary>
        /// The exit code is ignored here, while a Unity player exits the process with it.
        /// </summary>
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
