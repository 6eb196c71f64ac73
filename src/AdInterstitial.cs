using UnityEngine;

/// <summary>
/// Interstitial ads. The ad SDK (com.asc.sdk.test.MainActivity) loads its ads itself and the game
/// shows them through it directly (Result: showInters), so Prepare only marks the start.
/// </summary>
public class AdInterstitial : MonoBehaviour
{
    public static AdInterstitial Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void Prepare()
    {
        Debug.Log("AdInterstitial_Prepare=============");
    }
}
