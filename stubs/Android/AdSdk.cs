// Stand-in for the Java ad SDK class com.asc.sdk.test.MainActivity that the game calls through AndroidJavaClass:
// static hasVideo() (a video is always ready) and GetInstance(); on the instance showVideo(tag) reports the
// video watched as the SDK does, by sending "videoCallBack" to one object (as UnitySendMessage does): the
// active object named tag when there is one, else the SDK's own receiver, the object "UI" that holds the
// lobby (LobbyUIManager) in scene Main; showBanner, hideBanner and showInters are logged.
using System.Runtime.CompilerServices;
using UnityEngine;

internal class AdSdk : AndroidJavaHandler
{
    public const string ClassName = "com.asc.sdk.test.MainActivity";
    public const string Receiver = "UI";

#pragma warning disable CA2255 // a stand-in library registering itself is the intended use here
    [ModuleInitializer]
#pragma warning restore CA2255
    internal static void Register()
    {
        Engine.RegisterJavaClass(ClassName, new AdSdk());
    }

    public override object CallStatic(string method, object[] args)
    {
        if (method == "hasVideo") return true;
        if (method == "GetInstance") return Engine.JavaObject(ClassName, this);
        return base.CallStatic(method, args);
    }

    public override object Call(object instance, string method, object[] args)
    {
        switch (method)
        {
            case "showVideo":
                Debug.Log("[Ads] video " + args[0] + " shown and watched");
                GameObject receiver = GameObject.Find((string)args[0]) ?? GameObject.Find(Receiver);
                if (receiver != null) receiver.SendMessage("videoCallBack", null, SendMessageOptions.DontRequireReceiver);
                return null;
            case "showBanner":
            case "hideBanner":
            case "showInters":
                Debug.Log("[Ads] " + method);
                return null;
        }
        return base.Call(instance, method, args);
    }
}
