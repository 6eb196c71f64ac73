/*
 * Loads the character name table into an id-to-name map, reading each row's name through the
 * property named after the current localization language; GetCharacterName then answers from that
 * map.
 */
using System.Collections.Generic;
using tangent.gamelib.localization;

namespace tangent.tomrun.data
{
	/// <summary>
	/// Character names in the language that is current when the table loads.
	/// </summary>
	public class CharacterNameManager : DataLoader
	{
		private static CharacterNameManager s_objSingleton;

		public static CharacterNameManager Instance
		{
			get
			{
				if (null == s_objSingleton)
				{
					s_objSingleton = new CharacterNameManager();
				}
				return s_objSingleton;
			}
		}

		private readonly Dictionary<int, CharacterNameData> m_nameList = new Dictionary<int, CharacterNameData>();

		public void SetData(string strCSV)
		{
			CSV2Class<CharacterNameDataCSV> csv = new CSV2Class<CharacterNameDataCSV>();
			csv.Load(strCSV);

			// Read once per load, so a later SetLanguage changes no names until SetData runs
			// again.
			string strLanguage = LocalizationManager.Instance.Language;
			foreach (CharacterNameDataCSV row in csv.All)
			{
				// Language must equal a property name of CharacterNameDataCSV, since the column is
				// chosen by reflection.
				string strName = (string)typeof(CharacterNameDataCSV).GetProperty(strLanguage).GetValue(row, null);
				// A repeated CharacterID keeps the last row's name, and ids from an earlier load
				// stay unless DataClear ran first.
				m_nameList[row.CharacterID] = new CharacterNameData(row.CharacterID, strName);
			}
		}

		public void DataClear()
		{
			m_nameList.Clear();
		}

		/// <summary>
		/// Empty for a character the table does not name.
		/// </summary>
		public string GetCharacterName(int _idCharacter)
		{
			CharacterNameData data;
			return m_nameList.TryGetValue(_idCharacter, out data) ? data.Name : string.Empty;
		}
	}
}
