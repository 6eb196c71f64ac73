/*
 * Puts a given string into one Text label, which serves as a section heading.
 */
using tangent.tomrun;
using tangent.tomrun.ui;
using tangent.gamelib;
using tangent.gamelib.localization;

using UnityEngine;
using UnityEngine.SceneManagement;

//상점 UI Scene의 스크립트

using UnityEngine.UI;

namespace tangent.tomrun.ui.lobby.store
{
    public class SubTitle : MonoBehaviour
    {
        public Text i_txtTitle;

        public void SetTitle(string strTitle)
        {
            i_txtTitle.text = strTitle;
        }
    }
}
