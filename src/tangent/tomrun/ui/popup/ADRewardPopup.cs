/*
 * Popup that shows an ad reward's name, icon and count. Open sets it visible, registers it with
 * BackButtonHandler and fills the fields. It then starts a five-second timer. A tap, the back
 * button or the timer calls Close, which hides the popup, pops the back-button registration and
 * runs the optional close callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using tangent.gamelib.localization;
using System;
using tangent.tomrun.item;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.popup
{
    public class ADRewardPopup : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
    {
        public Text i_txtAwardName;
        public Image i_imgRewardIcon;
        public Text i_txtRewardCount;
        public Text i_txtOK;

        public delegate void ONCLOSE();

        private ONCLOSE m_fnOnClose;

        private bool m_bOpened = false;
        
        private GameObject m_characterModel;

        void Awake()
        {
            // Open sets m_bOpened before activating, so when the first activation triggers Awake
            // the popup stays visible; otherwise the popup starts hidden.
            if (!m_bOpened) gameObject.SetActive(false);  
        }

        public void Open(ITEM_PREDEFINED_ID nRewardItemID, long nRewardCount, ONCLOSE fnOnClose = null)
        {
            Debug.Log("ADRewardPopup_Open--------===========");

            m_fnOnClose = fnOnClose;

            m_bOpened = true;
            gameObject.SetActive(true);

            // Paired with the Pop in Close, so every Open followed by Close leaves the back-button
            // stack as it was.
            BackButtonHandler.Instance.Push(this, false);

            Init(nRewardItemID, nRewardCount);
        }

        private void Close()
        {
            m_bOpened = false;

            BackButtonHandler.Instance.Pop(this);
            gameObject.SetActive(false);
            
            if (null != m_fnOnClose)
            {
                // Cleared before the call so each Open fires its callback at most once, and a
                // callback that opens the popup again keeps the callback it passes.
                ONCLOSE fnOnClose = m_fnOnClose;
                m_fnOnClose = null;
                fnOnClose();
            }
        }

        public void OnClick_BackButton()
        {
            OnClick_Tap();
        }

        public void OnClick_Tap()
        {
            Close(); // 보상팝업은 패키지 선물 등에서도 쓰이므로(씬이동시 Close하지않음). 그래서 항상 로비로 가지 않고 적절히 Close만 처리한다.
        }

        private void Init(ITEM_PREDEFINED_ID nRewardItemID, long nRewardCount)
        {
            // The reward count is passed as the format argument to the localized phrase.
            i_txtAwardName.text = String.Format(  LocalizationManager.Instance.GetPhrase("UI", "ADS_REWARD_TEXT").Text,  nRewardCount);
            i_imgRewardIcon.sprite = ItemDataManager.Instance.GetById(nRewardItemID).IconSprite;
            i_txtRewardCount.text = string.Format("x {0}", nRewardCount);
            i_txtOK.text = LocalizationManager.Instance.GetPhrase("UI", "BUTTON_CONFIRM").Text;

            // Deactivating the GameObject in Close stops this coroutine, so an earlier tap cancels
            // the timed close.
            StartCoroutine(Play_Wait());
        }
        
        IEnumerator Play_Wait()
        {
            yield return new WaitForSeconds(5.0f);
            Close();
        }
    }
}
