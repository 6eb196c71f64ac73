// Stand-in for the Android device that the game reaches through AndroidJavaClass: it answers only what the code
// asks, from Engine.DeviceSettings. Java classes: com.unity3d.player.UnityPlayer (static currentActivity),
// the activity (getContentResolver, getSystemService("phone")), android.content.ContentResolver,
// android.provider.Settings$Secure (static getString(resolver, name), e.g. "android_id") and
// android.telephony.TelephonyManager (getNetworkCountryIso() → "network_country"). Anything else throws.
// They are registered when the stand-in assembly loads (module initializer), before any game code runs.
using System.Runtime.CompilerServices;
using UnityEngine;

internal static class AndroidDevice
{
    public const string Activity = "com.unity3d.player.UnityPlayerActivity";

#pragma warning disable CA2255 // a stand-in library registering itself is the intended use here
    [ModuleInitializer]
#pragma warning restore CA2255
    internal static void Register()
    {
        Engine.RegisterJavaClass("com.unity3d.player.UnityPlayer", new UnityPlayer());
        Engine.RegisterJavaClass(Activity, new CurrentActivity());
        Engine.RegisterJavaClass("android.content.ContentResolver", new ContentResolver());
        Engine.RegisterJavaClass("android.provider.Settings$Secure", new SettingsSecure());
        Engine.RegisterJavaClass("android.telephony.TelephonyManager", new TelephonyManager());
    }

    static string Setting(string name)
    {
        string value;
        return Engine.DeviceSettings.TryGetValue(name, out value) ? value : null;
    }

    class UnityPlayer : AndroidJavaHandler
    {
        public override object GetStatic(string field)
        {
            return field == "currentActivity" ? Engine.JavaObject(Activity, null) : base.GetStatic(field);
        }
    }

    class CurrentActivity : AndroidJavaHandler
    {
        public override object Call(object instance, string method, object[] args)
        {
            if (method == "getContentResolver") return Engine.JavaObject("android.content.ContentResolver", null);
            if (method == "getSystemService" && (string)args[0] == "phone") return Engine.JavaObject("android.telephony.TelephonyManager", null);
            return base.Call(instance, method, args);
        }
    }

    class ContentResolver : AndroidJavaHandler { }

    class SettingsSecure : AndroidJavaHandler
    {
        public override object CallStatic(string method, object[] args)
        {
            return method == "getString" ? Setting((string)args[1]) : base.CallStatic(method, args);
        }
    }

    class TelephonyManager : AndroidJavaHandler
    {
        public override object Call(object instance, string method, object[] args)
        {
            return method == "getNetworkCountryIso" ? Setting("network_country") : base.Call(instance, method, args);
        }
    }
}
