using System;
using tangent.tomrun.data;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.popup
{
    /// <summary>
    /// First step of the result chain: opens the mystery boxes won in the run one by one (each
    /// through MysteryBoxManager.PopMysteryBox, which adds its reward) and shows each reward; a tap
    /// opens the next. With no box left it closes and hands on; with none at all it only hands on.
    /// </summary>
    public class OpenMysteryBox : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
    {
        public Image i_imgRewardIcon;
        public Text i_txtRewardCount;

        private Action m_fnOnClose;
        private bool m_bOpened;

        void Awake()
        {
            if (!m_bOpened) gameObject.SetActive(false);
        }

        public void Open(Action fnOnClose)
        {
            m_fnOnClose = fnOnClose;

            MysteryBoxManager.MysteryBoxReward reward = MysteryBoxManager.Instance.PopMysteryBox();
            if (reward == null)
            {
                OnClose();
                return;
            }

            m_bOpened = true;
            gameObject.SetActive(true);
            BackButtonHandler.Instance.Push(this, false);
            SetUI(reward);
        }

        public void OnClick_Tap()
        {
            MysteryBoxManager.MysteryBoxReward reward = MysteryBoxManager.Instance.PopMysteryBox();
            if (reward != null)
            {
                SetUI(reward);
                return;
            }

            m_bOpened = false;
            BackButtonHandler.Instance.Pop(this);
            gameObject.SetActive(false);
            OnClose();
        }

        public void OnClick_BackButton()
        {
            OnClick_Tap();
        }

        private void SetUI(MysteryBoxManager.MysteryBoxReward reward)
        {
            i_imgRewardIcon.sprite = ItemDataManager.Instance.GetById(reward.ItemID).IconSprite;
            i_txtRewardCount.text = string.Format("x {0}", reward.ItemCount);
        }

        private void OnClose()
        {
            Action fnOnClose = m_fnOnClose;
            m_fnOnClose = null;
            if (fnOnClose != null)
                fnOnClose();
        }
    }
}
