/*
 * Lets the player pick a language from a list of LanguageItem rows, one per language from the
 * localization manager. Open shows the popup, joins the back-button stack and refreshes the rows,
 * marking the current language as enabled. A row selection reaches OnSelectLanguage through the
 * static selectLanguageHandler delegate. That method highlights the chosen row, stores its
 * language text in player prefs under "SelectLanguage" and loads the "Restart" scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using tangent.gamelib.localization;
using tangent.gamelib;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.popup
{
	public class SelectLanguagePopup : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
	{
		public delegate void SelectLanaguage(LanguageItem languageItem);

		public static SelectLanaguage selectLanguageHandler;

		public GameObject i_objLanguageHolder;
		public GameObject i_objLanguageItem;

		/// <summary>
		/// Rows are created once and kept across Opens. Row i always shows languages[i].
		/// </summary>
		private List<LanguageItem> m_languageList = new List<LanguageItem>();

		void Awake()
		{
			// The handler is static and shared. It is removed just before the restart scene loads,
			// or when this popup is destroyed.
			selectLanguageHandler += OnSelectLanguage;
			gameObject.SetActive(false);
		}

		void OnDestroy()
		{
			selectLanguageHandler -= OnSelectLanguage;
		}

		public void Open()
		{
			UnityEngine.Debug.Log("SelectLanguagePopup_Open==============");

			BackButtonHandler.Instance.Push(this);

			gameObject.SetActive(true);

			SetUI();
		}

		public void Close()
		{
			BackButtonHandler.Instance.Pop(this);
			CloseForce();
		}

		public void CloseForce()
		{
			gameObject.SetActive(false);
		}

		public void OnClick_BackButton()
		{
			Close();
		}

		public void OnClick_Close()
		{
			Close();
		}

		private void SetUI()
		{
			string[] languages = LocalizationManager.Instance.GetLanguageList();
			int total = languages.Length;
			int current = m_languageList.Count;
			// Only missing rows are created. For example, with 3 rows already built and 5
			// languages, the loop runs 5 - 3 = 2 times.
			if (current < total)
			{
				for (int i = 0; i < total - current; ++i)
				{
					GameObject objItem = Instantiate(i_objLanguageItem);
					// Rows are placed under the holder at zero local position and unit scale.
					objItem.transform.SetParent(i_objLanguageHolder.transform);
					objItem.transform.localPosition = Vector3.zero;
					objItem.transform.localScale = Vector3.one;
					LanguageItem item = objItem.GetComponent<LanguageItem>();
					m_languageList.Add(item);
				}
			}
			for (int i = 0; i < m_languageList.Count; ++i)
			{
				// Only the row whose text matches LocalizationManager.Instance.Language gets the
				// Enable state. Every other row gets Disable.
				if ( String.Compare(LocalizationManager.Instance.Language, languages[i]) == 0 )
				{
					m_languageList[i].SetUI(LanguageItem.State.Enable, languages[i]);
				}
				else
				{
					m_languageList[i].SetUI(LanguageItem.State.Disable, languages[i]);
				}
			}

		}

		private void OnSelectLanguage(LanguageItem languageItem)
		{
			// The selected row is found by reference, so it must be one of this popup's own rows.
			int languageIndex = m_languageList.FindIndex(i => i == languageItem);
			for (int i = 0; i < m_languageList.Count; ++i)
			{
				if (i == languageIndex)
				{
					m_languageList[i].StateButton(LanguageItem.State.Enable);
				}
				else
				{
					m_languageList[i].StateButton(LanguageItem.State.Disable);
				}
			}

			for (int i = 0; i < m_languageList.Count; ++i)
			{
				UnityEngine.Debug.Log(m_languageList[i].currentLanguageText + "****99999****888****");
			}

			// The stored value is the chosen row's language text, saved under the same key name
			// used when reading it back.
			string newLanguage = m_languageList[languageIndex].currentLanguageText;
			PlayerPrefsManager.Instance.SetString("SelectLanguage", newLanguage);
			selectLanguageHandler -= OnSelectLanguage;
			SceneManager.LoadScene("Restart");
		}
	}
}
