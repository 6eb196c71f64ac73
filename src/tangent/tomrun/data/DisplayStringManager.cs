/*
 * Builds the localization tables. Setup clears the LocalizationManager and registers either one
 * language or every SUPPORTED_LANGUAGE_TYPE value. It records the chosen languages in
 * m_languageListToLoad, selects the target language, and then loads the early string categories
 * from Resources. SetDataFromCSVString, which also serves DisplayStringDataLoader, parses a CSV
 * into rows. It then adds one phrase per row and per recorded language. Setup must run before any
 * SetDataFromCSVString call, because that call iterates m_languageListToLoad.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using tangent.gamelib.localization;

namespace tangent.tomrun.data
{
	/// <summary>
	/// 전체 언어목록및 전체 언어에 대한 단어들을 Load 및 관리하는 클래스
	/// </summary>
	public class DisplayStringManager : CSV2Class<DisplayStringCSV>
	{
		private static DisplayStringManager s_objSingleton;

		public static DisplayStringManager Instance
		{
			get 
			{
				if(null == s_objSingleton)
				{
					s_objSingleton = new DisplayStringManager();
				}

				return s_objSingleton;
			}
		}//(get)

		/// <summary>
		/// Holds the languages phrases are added for: one entry, or every enum value when Setup is
		/// asked to load all of them.
		/// </summary>
		private SUPPORTED_LANGUAGE_TYPE[] m_languageListToLoad;

		// 게임 스타트 이전 부터로딩해야하는 컨텐츠들과.. 로딩이 완료 되어야 서버간 통신이 의미가 있는 컨텐츠들의 Loader List
		private readonly DisplayStringDataLoader[] m_earlyLoaderList = new DisplayStringDataLoader[]{
			new DisplayStringDataLoader(DataGID.StringDataGID.TIP, DISPLAYSTRING_CATEGORY_TYPE.TIP),
			new DisplayStringDataLoader(DataGID.StringDataGID.EARLY_UI, DISPLAYSTRING_CATEGORY_TYPE.EARLY_UI),
			new DisplayStringDataLoader(DataGID.StringDataGID.UI, DISPLAYSTRING_CATEGORY_TYPE.UI),
		};
		public DisplayStringDataLoader[] EarlyLoaderList
		{
			get{ return m_earlyLoaderList; }
		}//(get)

		public DisplayStringManager()
		{
		}//

		public void Setup(string _targetLanguage, bool _loadAllLanguage)
		{
			LocalizationManager.Instance.Clear();

			// Enum.Parse throws when the name is not a SUPPORTED_LANGUAGE_TYPE member, before any
			// language is registered.
			SUPPORTED_LANGUAGE_TYPE targetLang = (SUPPORTED_LANGUAGE_TYPE)Enum.Parse(typeof(SUPPORTED_LANGUAGE_TYPE), _targetLanguage);
			if(true == _loadAllLanguage)
			{
				Array arValues = Enum.GetValues(typeof(SUPPORTED_LANGUAGE_TYPE));
				m_languageListToLoad = new SUPPORTED_LANGUAGE_TYPE[arValues.Length];

				for(int i=0; i<arValues.Length; i++)
				{
					SUPPORTED_LANGUAGE_TYPE objLang = (SUPPORTED_LANGUAGE_TYPE)arValues.GetValue(i);
					m_languageListToLoad[i] = objLang;

					LocalizationManager.Instance.AddLanguage(objLang.ToString());	// 헛수고가 될 수 있지만.. 미리 Load 해둔다.
				}//for
			}
			else
			{
				LocalizationManager.Instance.AddLanguage(targetLang.ToString());
				
				m_languageListToLoad = new SUPPORTED_LANGUAGE_TYPE[]{ targetLang };
			}//if~else

			// Selection happens after AddLanguage, so the target language is already registered
			// whichever branch ran.
			LocalizationManager.Instance.SetLanguage(_targetLanguage);

			// 지정된 것들을 Early Load한다.
			foreach(DisplayStringDataLoader objEach in m_earlyLoaderList)
			{
				// The resource path is the numeric value of the ID, so a DataGid whose integer
				// value is 3 loads StringData/3.
				int nID = (int)objEach.DataGid;
				var objAsset = Resources.Load("StringData/" + nID.ToString()) as TextAsset;
				// Parses that category's CSV text and adds its phrases.
				this.SetDataFromCSVString(objEach.CategoryType, objAsset.text);
			}//for
		}//

		public void SetDataFromCSVString(DISPLAYSTRING_CATEGORY_TYPE _categoryType, string strCSV)
		{
			// The category is registered before phrases are added to it.
			LocalizationManager.Instance.AddCategory( _categoryType.ToString() );

			// LoadCSV
			this.Load(strCSV);

			// LoadCSV을 Deserialize
			foreach(DisplayStringCSV objEach in this.All)
			{
				// 지정된 언어만
				foreach(SUPPORTED_LANGUAGE_TYPE eLang in m_languageListToLoad)
				{
					// Each row gives one phrase per recorded language, so 10 rows and 3 languages
					// add 30 phrases.
					LocalizationManager.Instance.AddTextPhrase(eLang.ToString(), _categoryType.ToString(), objEach.ID, objEach.GetStringByLanguage(eLang));
				}//
			}//for
		}//		
	}//class
}//namespace
