using UnityEngine;

/// <summary>
/// The lobby character looks at what the player touches only while the lobby's main page shows;
/// TomInGameManager switches that on and off as the page shows and hides.
/// </summary>
public class LookAtController : MonoBehaviour
{
    private static bool s_interactionEnable;

    public static void SetInteractionEnable(bool enable)
    {
        s_interactionEnable = enable;
    }
}
