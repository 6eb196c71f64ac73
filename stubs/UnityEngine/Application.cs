// Stand-in for UnityEngine.Application, Debug, Input (with KeyCode and Touch), Screen, SystemInfo and the
// platform enums: the game runs as on an Android device whose settings the host gives through Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { Android }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage { English, Korean, Japanese, ChineseSimplified, ChineseTraditional, Spanish, Portuguese }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static string identifier => Engine.DeviceSettings.TryGetValue("identifier", out string id) ? id : "";
        public static string persistentDataPath => Engine.PersistentDataPath;
        public static SystemLanguage systemLanguage => Engine.SystemLanguage;
        public static NetworkReachability internetReachability => Engine.InternetReachability;
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
            Engine.OpenedUrls.Add(url);
        }

        /// <summary>Sets Engine.QuitRequested; the host ends its loop.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>Pauses the editor in Unity; here it only logs.</summary>
        public static void Break() => Console.WriteLine("Debug.Break");
    }

    public enum KeyCode
    {
        Escape = 27, Space = 32, Alpha1 = 49, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
    }

    public struct Touch
    {
        public Vector2 position { get; }
    }

    /// <summary>Key and mouse state that the host sets through Engine.PressKey / PressMouse; no touches (the host's
    /// pointer goes through EventSystems.PointerInput).</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        internal static HashSet<int> pendingButtons = new HashSet<int>(), buttons = new HashSet<int>();

        public static Touch[] touches { get; } = new Touch[0];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);

        internal static void BeginFrame()
        {
            (keys, pendingKeys) = (pendingKeys, keys);
            (buttons, pendingButtons) = (pendingButtons, buttons);
        }

        internal static void EndFrame()
        {
            keys.Clear();
            buttons.Clear();
        }

        internal static void Reset()
        {
            pendingKeys.Clear();
            pendingButtons.Clear();
            EndFrame();
        }
    }

    public static class Screen
    {
        /// <summary>0: unknown, as Unity answers when the device does not report it.</summary>
        public static float dpi => 0f;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Engine.DeviceSettings.TryGetValue("android_id", out string id) ? id : "";
    }
}
