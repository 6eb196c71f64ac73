/*
 * Pause panel that opens when GameUIManager raises OnPauseRunning. While open, it sits on the
 * back-button stack, so the device back button resumes the run. Leaving goes either to the lobby
 * or to the resume countdown.
 */
using tangent.gamelib;
using tangent.gamelib.localization;
using tangent.tomrun.data;
using tangent.tomrun.item;
using tangent.tomrun.sound;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.game.pause
{
	public class Pause : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
	{
		public GameObject i_objPauseUI;
        public Text i_txtTitle;
        public Text i_txtResume;

		private void Awake ()
		{
			GameUIManager.OnPauseRunning += OnPauseRunning;
            i_txtTitle.text = LocalizationManager.Instance.GetPhrase("UI", "QUEST_DAILY_QUEST").Text;
            i_txtResume.text = LocalizationManager.Instance.GetPhrase("UI", "PAUSE_RESUME").Text;
		}

		public void OnPauseRunning ()
		{
			Open();
		}

		public void OnClick_Home ()
		{
			Close();
			GameUIManager.Instance.ReturnToLobby();
		}

		public void OnClick_Resume ()
		{
			Close();
			GameUIManager.Instance.OnClick_Resume();
		}

		public void OnClick_BackButton ()
		{
			OnClick_Resume();
		}

		/// <summary>
		/// Pushes itself on the back-button stack before showing the panel, then overwrites the
		/// text of every active child Text named Text_Word with a fixed literal.
		/// </summary>
		private void Open ()
		{
			Debug.Log("Pause_Open=============");
            BackButtonHandler.Instance.Push(this, false);
			i_objPauseUI.SetActive(true);

            Text[] texts = i_objPauseUI.GetComponentsInChildren<Text>();
            foreach (Text text in texts)
            {
                Debug.Log(text.name + "====---------=========-------========" + text.text);
                if (text.name == "Text_Word")
                {
                    text.text = "挑战";
                }
            }
		}

		public void Close ()
		{
            BackButtonHandler.Instance.Pop(this);
            CloseForce();
		}

		/// <summary>
		/// Hides without popping the back-button stack; GameUIManager.StartGame uses this form.
		/// </summary>
		public void CloseForce ()
		{
			i_objPauseUI.SetActive(false);
		}
	}
}
