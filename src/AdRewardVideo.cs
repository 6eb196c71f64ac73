using System;
using UnityEngine;

/// <summary>
/// Rewarded videos through the game's ad SDK (com.asc.sdk.test.MainActivity). ShowIfPossible
/// answers false at once when the SDK has no video; otherwise it has the SDK show one, tagged with
/// this object's name, and answers when the SDK reports back to this object by message
/// (videoCallBack / videoCallBackFail, as to the lobby).
/// </summary>
public class AdRewardVideo : MonoBehaviour
{
    private const string AD_SDK_CLASS = "com.asc.sdk.test.MainActivity";

    public static AdRewardVideo Instance { get; private set; }

    private Action<bool> m_fnOnResult;

    void Awake()
    {
        Instance = this;
    }

    public void Prepare()
    {
        Debug.Log("AdRewardVideo_Prepare============= video ready: " + HasVideo());
    }

    public void ShowIfPossible(Action<bool> fnOnResult)
    {
        if (!HasVideo())
        {
            fnOnResult(false);
            return;
        }

        m_fnOnResult = fnOnResult;
        new AndroidJavaClass(AD_SDK_CLASS).CallStatic<AndroidJavaObject>("GetInstance").Call("showVideo", gameObject.name);
    }

    public void videoCallBack()
    {
        Answer(true);
    }

    public void videoCallBackFail()
    {
        Answer(false);
    }

    private void Answer(bool bWatched)
    {
        Action<bool> fnOnResult = m_fnOnResult;
        m_fnOnResult = null;
        if (fnOnResult != null)
            fnOnResult(bWatched);
    }

    private bool HasVideo()
    {
        return new AndroidJavaClass(AD_SDK_CLASS).CallStatic<bool>("hasVideo");
    }
}
