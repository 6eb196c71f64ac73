/*
 * Settings popup. On Awake it hides a fixed set of child buttons and texts by their GameObject
 * names and shows the version string. Open pushes the popup onto the back-button stack and
 * refreshes its localized labels and sound check marks. The click handlers toggle sound, open the
 * language and GDPR popups, run cloud save and load through GameCenterManager, restore purchases
 * through BillingManager, and post the user ID to a reward endpoint whose returned count is added
 * as PEANUT items. Long operations open an indicator that their callback closes before a
 * ConfirmPopup shows the localized result.
 */
using System;
using System.Collections;
using tangent.gamelib.localization;
using tangent.tomrun.billing;
using tangent.tomrun.data;
using tangent.tomrun.item;
using tangent.tomrun.sound;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace tangent.tomrun.ui.popup
{
	public class Setting : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
	{
		//---------------------------------------------------------------------
		// UI
		//---------------------------------------------------------------------
		public Text i_txtTitle;
		public Text i_txtBGM;
		/// <summary>
		/// Check-mark object that UpdateUI turns on when background music is off.
		/// </summary>
		public GameObject i_objBGMCheck;
		public Text i_txtEffect;
		public GameObject i_objEffectCheck;
		public Text i_txtLanguage;
		public SelectLanguagePopup m_Language;

		public Text i_txtUserID;
		public Text i_txtSuppot;

		public GameObject i_objGoogleButton;
		public Text i_txtGoogle;
		public GameObject i_objGDPRButton;

		public GDPR m_GDPR;
		public Text i_txtVersion;
        public GameObject i_objRefund;
        public Text i_txtRefund;

        public Text i_txtDone;
        
		/// <summary>
		/// Endpoint that WaitCheckProcess posts the user ID and GameID to.
		/// </summary>
		private const string url = "http://rewards.example:33364/GameData/GameReward.aspx";
		private const string GameID = "YOUR_GAME_ID";

		//---------------------------------------------------------------------
		// Life-Cycle
		//---------------------------------------------------------------------
		private void Awake()
		{
			Debug.Log("Setting_Awake---------------=========");
			// Passing true includes inactive children, so buttons are hidden even if they are
			// currently inactive. Matching is by GameObject name, so renaming one in the scene
			// stops it from being hidden.
			Button[] buttons = gameObject.GetComponentsInChildren<Button>(true);
			for (int i = 0; i < buttons.Length; i++)
			{

				Debug.Log(buttons[i].name + "=====99999999999====-------");



				if ("Button_Save" == buttons[i].name)
				{
					buttons[i].gameObject.SetActive(false);
				}

				if ("Button_Load" == buttons[i].name)
				{
					buttons[i].gameObject.SetActive(false);
				}

				if ("Button_Facebook" == buttons[i].name)
				{
					buttons[i].gameObject.SetActive(false);
				}
				if ("Button_Google" == buttons[i].name)
				{
					buttons[i].gameObject.SetActive(false);
				}
				if ("Button_Facebook" == buttons[i].name)
				{
					buttons[i].gameObject.SetActive(false);
				}
				if ("Button_Suppot" == buttons[i].name)
				{
					buttons[i].gameObject.SetActive(false);
				}
				if ("Button_CheckProcess" == buttons[i].name)
				{
					buttons[i].gameObject.SetActive(false);
				}					
				if ("Button_GDPR" == buttons[i].name)
				{
					buttons[i].gameObject.SetActive(false);
				}
				if ("Image_Language" == buttons[i].name)
				{
					buttons[i].gameObject.SetActive(false);
				}
			}

			// Text objects are hidden the same way, matched by exact GameObject name.
			Text[] Texts = gameObject.GetComponentsInChildren<Text>(true);
			for (int j = 0; j < Texts.Length; j++)
			{
				Debug.Log(Texts[j].name + "=====()()()====-------");

				if ("Text_ver" == Texts[j].name)
				{
					Texts[j].gameObject.SetActive(false);
				}
				if ("Text_UserID_Value" == Texts[j].name)
				{
					Texts[j].gameObject.SetActive(false);
				}
				if ("Text_UserID" == Texts[j].name)
				{
					Texts[j].gameObject.SetActive(false);
				}
				
				if ("Text_Language" == Texts[j].name)
				{
					Texts[j].gameObject.SetActive(false);
				}
				if ("Text_LanguageName" == Texts[j].name)
				{
					Texts[j].gameObject.SetActive(false);
				}
			}

			i_txtVersion.text = SharedData.Instance.versionInfo;

			// These two objects are hidden on every Awake and are not reactivated anywhere in this
			// class.
			i_objGoogleButton.SetActive(false);
            i_objRefund.SetActive(false);
		}

		//---------------------------------------------------------------------
		// Open, Close
		//---------------------------------------------------------------------
		public void Open()
		{
			Debug.Log("Setting_Open---------------=========");
			// The popup registers for back-button events before it becomes visible. UpdateUI runs
			// on every open, so changes to language or sound made elsewhere show up.
			BackButtonHandler.Instance.Push(this);
			gameObject.SetActive(true);

			UpdateUI();
		}

		public void Close()
		{
			Debug.Log("Setting_Close---------------=========");
			// An open language popup is closed first, so it does not stay on screen after this
			// popup is deactivated.
			if (m_Language.gameObject.activeSelf)
			{
				m_Language.Close();
			}

			BackButtonHandler.Instance.Pop(this);
			CloseForce();
		}

		/// <summary>
		/// Only deactivates the popup. Unlike Close, it neither pops the back-button stack nor
		/// closes the language popup.
		/// </summary>
		public void CloseForce()
		{
			Debug.Log("Setting_CloseForce---------------=========");
			gameObject.SetActive(false);
		}

		//---------------------------------------------------------------------
		// Event
		//---------------------------------------------------------------------
		public void OnClick_BackButton()
		{
			Debug.Log("Setting_OnClick_BackButton---------------=========");
			Close();
		}

		public void OnClick_Close()
		{
			Debug.Log("Setting_OnClick_Close---------------=========");
			Close();
		}

		//---------------------------------------------------------------------
		// Self
		//---------------------------------------------------------------------
		private void UpdateUI()
		{
			Debug.Log("Setting_UpdateUI---------------=========");
			i_txtTitle.text = LocalizationManager.Instance.GetPhrase("UI", "SETTING_TITLE").Text;
			i_txtDone.text = LocalizationManager.Instance.GetPhrase("UI", "SETTING_DO_DONE").Text;
			i_txtBGM.text = LocalizationManager.Instance.GetPhrase("UI", "SETTING_BGM_SOUND").Text;
			// The check object is shown when the sound is off, because the flag is negated.
			i_objBGMCheck.SetActive(!SoundManager.Instance.IsBGMSound);

			i_txtEffect.text = LocalizationManager.Instance.GetPhrase("UI", "SETTING_EFFECT_SOUND").Text;
			i_objEffectCheck.SetActive(!SoundManager.Instance.IsEffectSound);

			i_txtLanguage.text = LocalizationManager.Instance.GetPhrase("UI", "SETTING_LANGUAGE").Text;

			i_txtUserID.text = MyInfo.Instance.UserID;
			i_txtSuppot.text = LocalizationManager.Instance.GetPhrase("UI", "SETTING_SUPPOT").Text;
            // The GDPR button appears only when SharedData marks the user as being in a GDPR
            // country.
            i_objGDPRButton.SetActive(SharedData.Instance.isGDPRCountry);
        }

		public void ReStart()
		{
			Debug.Log("Setting_ReStart---------------=========");
			// Reloads the game through the scene named "Restart". Successful cloud load and GDPR
			// withdrawal call this.
			SceneManager.LoadScene("Restart");
		}

		public void OnClick_BGMSound()
		{
			Debug.Log("Setting_OnClick_BGMSound---------------=========");
			// The sound state is toggled first, so the UpdateUI call that follows shows the new
			// check-mark state.
			SoundManager.Instance.SwitchBGM();
			UpdateUI();
		}

		public void OnClick_EffectSound()
		{
			Debug.Log("Setting_OnClick_EffectSound---------------=========");
			SoundManager.Instance.SwitchEffectSound();
			UpdateUI();
		}

		public void OnClick_Language()
		{
			Debug.Log("Setting_OnClick_Language---------------=========");
			m_Language.Open();
		}

		public void OnClick_CloudSave()
		{
			Debug.Log("Setting_OnClick_CloudSave---------------=========");
			// The billing-connect indicator stays open until the save callback closes it, just
			// before the result popup is shown.
			PopupManager.Instance.i_objConnectBilling.Open();
			GameCenterManager.Instance.SaveAndLoadData(true, (isSuccess) =>
			{
				PopupManager.Instance.i_objConnectBilling.Close();
				string strMessage = string.Empty;
				if (isSuccess)
					strMessage = LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_CLOUD_SAVE_SUCCESS").Text;
				else
					strMessage = LocalizationManager.Instance.GetPhrase("UI", "CLOUD_LOAD_NO_DATA").Text;
				ConfirmPopup.Instance.Open(string.Empty, strMessage, null, ConfirmPopup.BUTTON_TYPE.OK);
			});
		}

		public void OnClick_CloudLoad()
		{
			// The loading indicator opened here is closed by OnConfirmCloudLoad on both the OK and
			// the cancel path.
			PopupManager.Instance.i_objLoadingIndicator.Open();
			ConfirmPopup.Instance.Open(string.Empty, LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_CLOUD_LOAD").Text, OnConfirmCloudLoad, ConfirmPopup.BUTTON_TYPE.CANCEL_OK, true, false);
		}

		public void OnClick_UserId()
		{

		}

		public void OnClick_Suppot()
		{
			Debug.Log("Setting_OnClick_Suppot---------------=========");
			Debug.Log(EventSystem.current.currentSelectedGameObject.name + "---------------");
			// Compare returns 0 only for an exact "Korean" match. Every other language opens the
			// English support page.
			if (string.Compare(LocalizationManager.Instance.Language, "Korean") == 0)
				Application.OpenURL("https://support.example/hc/ko");
			else
				Application.OpenURL("https://support.example/hc/en-us");
		}

		public void OnClick_CheckProcess()
		{
			Debug.Log(EventSystem.current.currentSelectedGameObject.name + "---------------");
			Debug.Log("Setting_OnClick_CheckProcess---------------=========");
			StartCoroutine(WaitCheckProcess());
		}

		private IEnumerator WaitCheckProcess()
		{
			Debug.Log("Setting_WaitCheckProcess---------------=========");
			PopupManager.Instance.i_objLoadingIndicator.Open();

			string strMemberNo = MyInfo.Instance.UserID;
			WWWForm dataForm = new WWWForm();
			dataForm.AddField("idx", strMemberNo);
			dataForm.AddField("gameid", GameID);

			WWW www = new WWW(url, dataForm);
			yield return www;

			// On a network error the failure is only logged; no popup is shown.
			if (!string.IsNullOrEmpty(www.error))
			{
				TLog.Log("Check Process Error : " + www.error);
			}
			else
			{
				string strResult = www.text;
				TLog.Log("Check Process Ok : " + www.text);
				// The response body is read as a count. For example, "5" shows the success popup
				// with "5" formatted into it and adds 5 PEANUT items, while "0" or a negative
				// number shows the failure popup.
				int nResultCount = int.Parse(strResult);
				if (nResultCount <= 0)
				{
					ConfirmPopup.Instance.Open(LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_CHECK_PROCESS_FAIL_TITLE").Text, LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_CHECK_PROCESS_FAIL").Text, null, ConfirmPopup.BUTTON_TYPE.OK);
				}
				else
				{
					ConfirmPopup.Instance.Open(LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_CHECK_PROCESS_SUCCESS_TITLE").Text, string.Format(LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_CHECK_PROCESS_SUCCESS").Text, strResult), null, ConfirmPopup.BUTTON_TYPE.OK);
					// The item count is parsed again from the same string as a UInt32, and it is
					// added after the popup has opened.
					Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.PEANUT, Convert.ToUInt32(strResult));
				}
			}
			PopupManager.Instance.i_objLoadingIndicator.Close();
		}

		public void OnClick_Google()
		{
			Debug.Log("Setting_OnClick_Google---------------=========");
			// When the user is signed in, the click signs out and refreshes the UI at once.
			// Otherwise login runs asynchronously and the UI refreshes in its callback, whether or
			// not login succeeded.
			if (Social.localUser.authenticated)
			{
				GameCenterManager.Instance.PlatformLogout();
				UpdateUI();
			}
			else
			{
				GameCenterManager.Instance.PlatformLogin((isSuccess) =>
				{
					UpdateUI();
				});
			}
		}

		public void OnClick_FacebookPage()
		{
			Debug.Log("Setting_OnClick_FacebookPage---------------=========");
			Application.OpenURL("https://community.example/gamepage");
		}

		public void OnClick_GDPR()
		{
			Debug.Log("Setting_OnClick_GDPR---------------=========");
			// Only an OK result clears the stored GDPR agreement and restarts. Any other result
			// leaves the settings unchanged.
			m_GDPR.Open(GDPR.OpenType.Option, (result) =>
			{
				if (result == ConfirmPopup.RESULT.OK)
				{
					SharedData.Instance.isGDPRAgreed = false;
					ReStart();
				}
			});
		}
        public void OnClick_Refund()
        {
            Debug.Log("Setting_OnClick_Refund---------------=========");
            // When offline, the handler shows the network message and returns before the billing
            // indicator is opened.
            if (!SharedData.Instance.isOnline)
            {
                ConfirmPopup.Instance.Open(string.Empty, LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_NETWORK_CONNECT").Text, null, ConfirmPopup.BUTTON_TYPE.OK);
                return;
            }
            PopupManager.Instance.i_objConnectBilling.Open();
            // The callback closes the billing indicator and then shows the success or failure
            // phrase.
            BillingManager.Instance.RestoreTransaction((bool isSuccess) =>
            {
                string strMessage = string.Empty;                
                if (isSuccess)
                    strMessage = LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_REFUND_SUCCESS").Text;
                else
                   strMessage = LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_REFUND_FAIL").Text;
                PopupManager.Instance.i_objConnectBilling.Close();
                ConfirmPopup.Instance.Open(string.Empty, strMessage, null, ConfirmPopup.BUTTON_TYPE.OK);
            });
        }

        //---------------------------------------------------------------------
        // Event Receiver
        //---------------------------------------------------------------------
        private void OnConfirmCloudLoad(ConfirmPopup.RESULT result)
		{
			// Only an OK result starts the load; isCloudLoad is set in SharedData before the
			// request is sent.
			if (result == ConfirmPopup.RESULT.OK)
			{
				SharedData.Instance.isCloudLoad = true;
				GameCenterManager.Instance.SaveAndLoadData(false, (isSuccess) =>
				{
					PopupManager.Instance.i_objLoadingIndicator.Close();
					string strMessage = string.Empty;
					if (isSuccess)
						strMessage = LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_CLOUD_LOAD_SUCCESS").Text;
					else
						strMessage = LocalizationManager.Instance.GetPhrase("UI", "CLOUD_LOAD_NO_DATA").Text;
					// ChangeContent reuses the confirm popup that is already open to show the
					// result, rather than opening a second one.
					ConfirmPopup.Instance.ChangeContent(string.Empty, strMessage, (result2) =>
					{
						// Here result is the outer confirmation, which is already OK in this
						// branch. The restart therefore depends only on isSuccess.
						if (isSuccess && result == ConfirmPopup.RESULT.OK)
							ReStart();
					}, ConfirmPopup.BUTTON_TYPE.OK);
				});
			}
			else
			{
				// On cancel, the handler closes the loading indicator opened by OnClick_CloudLoad.
				PopupManager.Instance.i_objLoadingIndicator.Close();
			}
		}

		/// <summary>
		/// Refreshes the labels whatever the login result, like the callback in OnClick_Google.
		/// </summary>
		private void OnLogin(bool isSuccess)
		{
			UpdateUI();
		}
        /// <summary>
        /// Runs the same steps as the restore callback in OnClick_Refund: it picks the phrase,
        /// closes the billing indicator, then shows the message.
        /// </summary>
        private static  void OnRestoreTransactions(bool isSuccess)
        {
            string strMessage = string.Empty;

            if (isSuccess)
                strMessage = LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_REFUND_SUCCESS").Text;
            else
                strMessage = LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_REFUND_FAIL").Text;
            PopupManager.Instance.i_objConnectBilling.Close();
            ConfirmPopup.Instance.Open(string.Empty, strMessage, null, ConfirmPopup.BUTTON_TYPE.OK);
        }
    }

}
