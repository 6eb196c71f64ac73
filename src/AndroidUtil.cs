using UnityEngine;

public static class AndroidUtil
{
    /// <summary>
    /// The running Android activity, as the Unity player class publishes it.
    /// </summary>
    public static AndroidJavaObject Activity
    {
        get { return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"); }
    }
}
