/*
 * Holds app-wide state in a MonoBehaviour singleton: session flags set by other code, values
 * passed in through iOSMCCReceiver and iOSLanguage, and settings kept in PlayerPrefs. Awake
 * registers the first instance and keeps its GameObject across scene loads. It then builds a
 * random payload, reads the buildinfo text asset and creates the localDatas dictionary, so the
 * local-data methods need Awake to have run first. In-app purchase progress is stored as one
 * "id;state" string, which GetInAppPurchaseId and GetInAppPurchaseState split apart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using JsonFx.Json;
using System.Text;
using tangent.tomrun.data;
using Firebase;
using Firebase.Analytics;

public class SharedData : MonoBehaviour
{
	public static SharedData Instance = null;
    #region member variables  
    public enum InAppPurchaseState
    {
        None = -1,
        PurchaseSuccess,
        SaveSuccess,
    }

    public bool isPlatformLogin { get; set; }

    public bool isRestart { get; set; }

    public string nativeLanguage { get; set; }
    public bool isNativeLanguge { get; set; }

    public string currentMCC { get; set; }
    public bool isCurrentMCC { get; set; }

    public bool isGDPRCountry { get; set; }

    /// <summary>
    /// Reports only whether Unity's reachability check sees a network route; it does not test that
    /// any server can actually be reached.
    /// </summary>
    public bool isOnline { get { return Application.internetReachability != NetworkReachability.NotReachable ? true : false; } }

    public bool isInApp { get; set; }
    public string inAppPurchaseState
    {
        // Stored as "<purchase id>;<state number>". With nothing saved, the default is "0;-1",
        // meaning id 0 and state None.
        get { return PlayerPrefs.GetString("InApp_Purchase_State", string.Format("{0};{1}", 0, (int)InAppPurchaseState.None)); }
        set { PlayerPrefs.SetString("InApp_Purchase_State", value); }
    }

    public string versionInfo { get; set; }
	public string payLoad { get; set; }

    public int gamePlayCount
    {
        get { return PlayerPrefs.GetInt("Review_GamePlayCount", 0); }
        set { PlayerPrefs.SetInt("Review_GamePlayCount", value); }
    }
    public bool isAdInterstitialFirstOpen
    {
        // PlayerPrefs has no bool type, so booleans are kept as 0 or 1, and a missing key reads as
        // false.
        get { return Convert.ToBoolean( PlayerPrefs.GetInt("Interstitial_FirstOpen", 0)); }
        set { PlayerPrefs.SetInt("Interstitial_FirstOpen", Convert.ToInt32( value )); }
    } 
    public bool isReviewOpen
    {
        get { return Convert.ToBoolean(PlayerPrefs.GetInt("Review_Open", 0)); }
        set { PlayerPrefs.SetInt("Review_Open", Convert.ToInt32(value)); }
    }

    public Dictionary<string, object> localDatas { get; set; }
    public bool isCloudLoad { get; set; }

    public bool isGDPRAgreed
    {
        get { return Convert.ToBoolean(PlayerPrefs.GetInt("GDPRAgreed", 0)); }
        set { PlayerPrefs.SetInt("GDPRAgreed", Convert.ToInt32(value)); }
    }

    public bool isTermsOfUseAgreed
    {
        get { return Convert.ToBoolean(PlayerPrefs.GetInt("TermsOfUseAgreed", 0)); }
        set { PlayerPrefs.SetInt("TermsOfUseAgreed", Convert.ToInt32(value)); }
    }
    #endregion
    #region private methods    
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        SetSharedData();

        FirebaseAnalytics.LogEvent("Test iOS");
        
    }

	void SetSharedData()
	{
		payLoad = CreatePayLoad ();
        // Resources.Load returns null when no buildinfo TextAsset exists, and the .text access
        // then throws.
        versionInfo = ((TextAsset)Resources.Load("buildinfo")).text;

        localDatas = new Dictionary<string, object>();
	}

    /// <summary>
    /// Inserts the key or overwrites its value, so repeated calls with one key keep only the last
    /// value.
    /// </summary>
    public void SetLocalData(string key, object value)
    {
        if (localDatas.ContainsKey(key))
        {
            localDatas[key] = value;
        }
        else
        {
            localDatas.Add(key, value);
        }
    }

    /// <summary>
    /// Returns null for a missing key, which callers cannot tell apart from a key stored with a
    /// null value.
    /// </summary>
    public object GetLocalDataKey(string key)
    {
        if (localDatas.ContainsKey(key))
        {
            return localDatas[key];
        }

        return null;
    }

    public void RemoveLocalDataKey(string key)
    {
        if (localDatas.ContainsKey(key))
        {
            localDatas.Remove(key);
        }
    }

    public void ClearLocalData()
    {
        isCloudLoad = false;
        localDatas.Clear();
    }

    private string CreatePayLoad() // 사실상 랜덤 문자열
	{
		StringBuilder builder = new StringBuilder();
		
		// Makes ten characters, each from the integer overload of Random.Range(33, 125), which
		// excludes the upper bound, so every character is a non-space ASCII code from 33 to 124.
		for(int i = 0; i < 10; ++i)
		{
			int code = UnityEngine.Random.Range(33, 125);
			builder.Append(Convert.ToChar(code));
		}

		return builder.ToString();
	}
    #endregion
    #region public methods
    /// <summary>
    /// Stores the code and raises isCurrentMCC, so readers can tell a value was delivered even when
    /// it is empty.
    /// </summary>
    public void iOSMCCReceiver(string mcc)
    {
        Debug.Log("iosMCCReceiver: " + mcc);
        currentMCC = mcc;
        isCurrentMCC = true;
    }

    public void iOSLanguage(string lang)
    {
        Debug.Log("iosLanguage : " + lang);
        nativeLanguage = lang;
        isNativeLanguge = true;
    }

    public InAppPurchaseState GetInAppPurchaseState()
    {
        string[] tokens = inAppPurchaseState.Split(';');
        // Enum.Parse accepts the numeric text stored in the string, so "5;-1" yields None. A
        // stored string without ';' makes tokens[1] throw.
        return (InAppPurchaseState)Enum.Parse(typeof(InAppPurchaseState), tokens[1]);
    }

    public int GetInAppPurchaseId()
    {
        string[] tokens = inAppPurchaseState.Split(';');
        return Convert.ToInt32( tokens[0] );
    }
    #endregion
}
