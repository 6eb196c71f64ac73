using UnityEngine;

/// <summary>
/// The camera that draws the sky behind the track: it keeps the run's main camera's rotation, so the sky
/// turns with the view and never moves with it.
/// </summary>
public class SkyboxCamera : MonoBehaviour
{
    void LateUpdate()
    {
        TomInGameManager manager = InGameManager.Instance as TomInGameManager;
        if (manager != null && manager.m_mainCamera != null)
        {
            transform.rotation = manager.m_mainCamera.transform.rotation;
        }
    }
}
