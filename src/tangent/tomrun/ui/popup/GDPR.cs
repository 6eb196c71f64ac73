using System;
using UnityEngine;

namespace tangent.tomrun.ui.popup
{
    /// <summary>
    /// The data-consent popup. Tile: asked at start-up, agreeing (OK) is saved in GDPRAgreed.
    /// Option: opened from the settings, where OK withdraws consent (Setting clears it and
    /// restarts); only this form shows the close button. Any other way out answers CANCEL.
    /// </summary>
    public class GDPR : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
    {
        public enum OpenType
        {
            Tile,
            Option,
        }

        public GameObject i_objButtonClose;

        private OpenType m_eOpenType;
        private Action<ConfirmPopup.RESULT> m_fnOnResult;

        public void Open(OpenType eOpenType, Action<ConfirmPopup.RESULT> fnOnResult)
        {
            m_eOpenType = eOpenType;
            m_fnOnResult = fnOnResult;

            gameObject.SetActive(true);
            BackButtonHandler.Instance.Push(this, false);
            i_objButtonClose.SetActive(eOpenType == OpenType.Option);
        }

        private void Close(ConfirmPopup.RESULT eResult)
        {
            BackButtonHandler.Instance.Pop(this);
            gameObject.SetActive(false);

            Action<ConfirmPopup.RESULT> fnOnResult = m_fnOnResult;
            m_fnOnResult = null;
            if (fnOnResult != null)
                fnOnResult(eResult);
        }

        public void OnClick_OK()
        {
            if (m_eOpenType == OpenType.Tile)
                SharedData.Instance.isGDPRAgreed = true;
            Close(ConfirmPopup.RESULT.OK);
        }

        public void OnClick_Cancel()
        {
            Close(ConfirmPopup.RESULT.CANCEL);
        }

        public void OnClick_BackButton()
        {
            OnClick_Cancel();
        }
    }
}
