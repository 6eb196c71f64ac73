/*
 * Shows a quit-confirmation popup. Open registers it on BackButtonHandler's stack, shows it and
 * fills its four labels with localized phrases. Confirm quits the application, while cancel or the
 * back key removes it from the stack and hides it. Open and Close must pair, because Pop refuses a
 * receiver that is not on top.
 */
using UnityEngine;
using tangent.gamelib.localization;
using UnityEngine.UI;
using tangent.tomrun.ui;
public class ExitPopup : MonoBehaviour, BackButtonHandler.IBackButtonReceiver {

	public Text i_txtTitle;
	public Text i_txtContents;
	public Text i_txtOK;
	public Text i_txtCancel;
	public void Open()
	{
		Debug.Log("ExitPopup_Open=============");
		// Pushing before showing routes the back key to OnClick_BackButton while this popup is on
		// top.
		BackButtonHandler.Instance.Push (this);
		this.gameObject.SetActive(true);

		i_txtTitle.text = LocalizationManager.Instance.GetPhrase("UI", "EXIT_TITLE").Text;
		i_txtContents.text = LocalizationManager.Instance.GetPhrase("UI", "EXIT_ASK").Text;
		i_txtOK.text = LocalizationManager.Instance.GetPhrase("UI", "BUTTON_CONFIRM").Text;
		i_txtCancel.text = LocalizationManager.Instance.GetPhrase("UI", "EXIT_CANCEL").Text;
	}
	
	private void Close()
	{
		BackButtonHandler.Instance.Pop(this);
		this.gameObject.SetActive(false);
	}
	public void OnClick_OK()
	{
		Application.Quit();
	}

	public void OnClick_Close()
	{
		Close();
	}

	public void OnClick_BackButton()
	{
		Close();
	}
	
}
