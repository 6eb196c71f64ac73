using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.popup
{
    /// <summary>
    /// One row of SelectLanguagePopup: the language name and the mark of the chosen one. A click
    /// hands the row to SelectLanguagePopup.selectLanguageHandler.
    /// </summary>
    public class LanguageItem : MonoBehaviour
    {
        public enum State
        {
            Enable,
            Disable,
        }

        public Text i_txtLanguage;
        public GameObject i_objSelected;

        public string currentLanguageText { get; private set; }

        public void SetUI(State eState, string strLanguage)
        {
            currentLanguageText = strLanguage;
            i_txtLanguage.text = strLanguage;
            StateButton(eState);
        }

        public void StateButton(State eState)
        {
            i_objSelected.SetActive(eState == State.Enable);
        }

        public void OnClick_Select()
        {
            if (SelectLanguagePopup.selectLanguageHandler != null)
                SelectLanguagePopup.selectLanguageHandler(this);
        }
    }
}
