using System;
using tangent.tomrun.data;
using tangent.tomrun.item;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.popup
{
    /// <summary>
    /// Second step of the result chain. When the run completed the weekly event, it gives the
    /// reward boxes of the raise count reached (WeeklyEventManager.GetRewardBoxCount), each drawn
    /// from the super mystery box table, raises the event to its next target if the run's week is
    /// still the current one, and shows the box count until a tap. Otherwise it only hands on.
    /// </summary>
    public class WeeklyEventReward : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
    {
        public Text i_txtRewardCount;

        private Action m_fnOnClose;
        private bool m_bOpened;

        void Awake()
        {
            if (!m_bOpened) gameObject.SetActive(false);
        }

        public void Open(bool bComplete, int nWeekNumber, int nRaiseCount, Action fnOnClose)
        {
            m_fnOnClose = fnOnClose;
            if (!bComplete)
            {
                OnClose();
                return;
            }

            int nBoxCount = WeeklyEventManager.Instance.GetRewardBoxCount(nRaiseCount);
            for (int i = 0; i < nBoxCount; ++i)
            {
                MysteryBoxManager.MysteryBoxReward reward = MysteryBoxDataManager.Instance.PickReward(ITEM_PREDEFINED_ID.T_SUPER_RANDOM_BOX, (int)MysteryBoxManager.SuperMysteryBoxType.COMMON);
                Inventory.Instance.AddItem(reward.ItemID, reward.ItemCount);
            }

            if (nWeekNumber == WeeklyEventManager.Instance.CurrentWeekNumber_WithExpireCheck)
                WeeklyEventManager.Instance.Raise();

            m_bOpened = true;
            gameObject.SetActive(true);
            BackButtonHandler.Instance.Push(this, false);
            i_txtRewardCount.text = string.Format("x{0}", nBoxCount);
        }

        private void Close()
        {
            m_bOpened = false;
            BackButtonHandler.Instance.Pop(this);
            gameObject.SetActive(false);
            OnClose();
        }

        public void OnClick_Tap()
        {
            Close();
        }

        public void OnClick_BackButton()
        {
            Close();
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
