using System;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.popup
{
    /// <summary>
    /// New top score popup of the result chain; a tap or the back button closes it and hands on to
    /// the next step.
    /// </summary>
    public class Highscore : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
    {
        public Text i_txtScore;

        private Action m_fnOnClose;
        private bool m_bOpened;

        void Awake()
        {
            // Open can run before Awake and activate the popup; only a popup not opened hides.
            if (!m_bOpened) gameObject.SetActive(false);
        }

        public void Open(long lScore, Action fnOnClose)
        {
            m_fnOnClose = fnOnClose;
            m_bOpened = true;
            gameObject.SetActive(true);
            BackButtonHandler.Instance.Push(this, false);

            i_txtScore.text = lScore.ToString();
        }

        private void Close()
        {
            m_bOpened = false;
            BackButtonHandler.Instance.Pop(this);
            gameObject.SetActive(false);

            Action fnOnClose = m_fnOnClose;
            m_fnOnClose = null;
            if (fnOnClose != null)
                fnOnClose();
        }

        public void OnClick_Tap()
        {
            Close();
        }

        public void OnClick_BackButton()
        {
            Close();
        }
    }
}
