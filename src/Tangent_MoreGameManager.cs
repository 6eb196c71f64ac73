using UnityEngine;
using tangent.tomrun.ui;

/// <summary>
/// The "more games" window. Loading hands its next step over in loadStepProcessHandler and calls
/// it itself.
/// </summary>
public class Tangent_MoreGameManager : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
{
    public delegate void LoadStepProcessHandler();
    public static LoadStepProcessHandler loadStepProcessHandler;

    public void Open()
    {
        Debug.Log("Tangent_MoreGameManager_Open=============");
        BackButtonHandler.Instance.Push(this, false);
        gameObject.SetActive(true);
    }

    public void OnClick_Close()
    {
        BackButtonHandler.Instance.Pop(this);
        gameObject.SetActive(false);
    }

    public void OnClick_BackButton()
    {
        OnClick_Close();
    }
}
