using System.Collections.Generic;
using UnityEngine;

namespace tangent.gamelib.localization
{
	/// <summary>
	/// Phrases by language, category and key. Reads answer in the current language; the other
	/// languages are kept so the language can change without loading the tables again.
	/// </summary>
	public class LocalizationManager
	{
		private static LocalizationManager s_objSingleton;

		public static LocalizationManager Instance
		{
			get
			{
				if (null == s_objSingleton)
				{
					s_objSingleton = new LocalizationManager();
				}
				return s_objSingleton;
			}
		}

		// language -> category -> key -> phrase
		private readonly Dictionary<string, Dictionary<string, Dictionary<string, LocalizationPhrase>>> m_phraseList = new Dictionary<string, Dictionary<string, Dictionary<string, LocalizationPhrase>>>();
		private readonly List<string> m_languageList = new List<string>();

		/// <summary>
		/// The language name (a SUPPORTED_LANGUAGE_TYPE name) that reads answer in.
		/// </summary>
		public string Language { get; private set; }

		/// <summary>
		/// Drops every language and phrase; the current language stays until SetLanguage.
		/// </summary>
		public void Clear()
		{
			m_phraseList.Clear();
			m_languageList.Clear();
		}

		public void AddLanguage(string _language)
		{
			if (!m_phraseList.ContainsKey(_language))
			{
				m_phraseList.Add(_language, new Dictionary<string, Dictionary<string, LocalizationPhrase>>());
				m_languageList.Add(_language);
			}
		}

		/// <summary>
		/// The languages in the order they were added.
		/// </summary>
		public string[] GetLanguageList()
		{
			return m_languageList.ToArray();
		}

		public void SetLanguage(string _language)
		{
			Language = _language;
		}

		public void AddCategory(string _category)
		{
			foreach (Dictionary<string, Dictionary<string, LocalizationPhrase>> categoryList in m_phraseList.Values)
			{
				if (!categoryList.ContainsKey(_category))
				{
					categoryList.Add(_category, new Dictionary<string, LocalizationPhrase>());
				}
			}
		}

		/// <summary>
		/// A key added again (a table loaded twice) takes the newer text.
		/// </summary>
		public void AddTextPhrase(string _language, string _category, string _key, string _text)
		{
			m_phraseList[_language][_category][_key] = new LocalizationPhrase(_text);
		}

		/// <summary>
		/// Null when the current language has no such phrase.
		/// </summary>
		public LocalizationPhrase GetPhrase(string _category, string _key)
		{
			Dictionary<string, LocalizationPhrase> phraseList = GetCategory(_category);
			LocalizationPhrase phrase = null;
			if (phraseList == null || !phraseList.TryGetValue(_key, out phrase))
			{
				Debug.LogError("No phrase : " + _category + ", " + _key);
			}
			return phrase;
		}

		/// <summary>
		/// Any phrase of the category in the current language; null when it has none.
		/// </summary>
		public LocalizationPhrase GetRandomPhrase(string _category)
		{
			Dictionary<string, LocalizationPhrase> phraseList = GetCategory(_category);
			if (phraseList == null || phraseList.Count == 0)
			{
				return null;
			}
			return new List<LocalizationPhrase>(phraseList.Values)[Random.Range(0, phraseList.Count)];
		}

		private Dictionary<string, LocalizationPhrase> GetCategory(string _category)
		{
			Dictionary<string, Dictionary<string, LocalizationPhrase>> categoryList;
			Dictionary<string, LocalizationPhrase> phraseList = null;
			if (Language != null && m_phraseList.TryGetValue(Language, out categoryList))
			{
				categoryList.TryGetValue(_category, out phraseList);
			}
			return phraseList;
		}
	}
}
