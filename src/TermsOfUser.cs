/*
 * Shows a terms-of-use panel that closes only once both agreement toggles are set. Closing records
 * the agreement in SharedData and then runs the callback given to Open. Open registers the panel
 * on the back-button stack, and Close removes it again. The back button does not close the panel;
 * it opens the exit popup instead.
 */
using tangent.gamelib.localization;
using tangent.tomrun.billing;
using tangent.tomrun.item;
using tangent.tomrun.ui;
using tangent.tomrun.ui.popup;
using UnityEngine;
using UnityEngine.UI;

public class TermsOfUser : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
{
	public ExitPopup m_ExitPopup;

	private bool isFirstAgreed;
	private bool isSecondAgreed;

	private System.Action m_CallBack;

	//---------------------------------------------------------------------
	// Open, Close
	//---------------------------------------------------------------------
	public void Open(System.Action callBack)
	{
		Debug.Log("TermsOfUser_Open=============");
		BackButtonHandler.Instance.Push(this);
		gameObject.SetActive(true);

		m_CallBack = callBack;
	}

	private void Close()
	{
		BackButtonHandler.Instance.Pop(this);
		gameObject.SetActive(false);
		SharedData.Instance.isTermsOfUseAgreed = true;

		if (m_CallBack != null)
			m_CallBack();
	}

	//---------------------------------------------------------------------
	// Event
	//---------------------------------------------------------------------
	public void OnClick_BackButton()
	{
		m_ExitPopup.Open();
	}

	public void OnClick_FirstAgree()
	{
		// Each click flips this flag. Close then runs if the other flag is already set, whichever
		// way this flag just flipped.
		isFirstAgreed = !isFirstAgreed;
		if (isSecondAgreed)
		{
			Close();
		}
	}

	public void OnClick_SecondAgree()
	{
		isSecondAgreed = !isSecondAgreed;
		if (isFirstAgreed)
		{
			Close();
		}
	}
}
