using System.Collections.Generic;

namespace tangent.tomrun.data
{
	/// <summary>
	/// The costume table. A character's costumes are numbered from 0 without gaps, so a costume's
	/// ID is also its place in GetCostumeDataByCharacterID.
	/// </summary>
	public class CostumeDataManager : DataLoader
	{
		private static CostumeDataManager s_objSingleton;

		public static CostumeDataManager Instance
		{
			get
			{
				if (null == s_objSingleton)
				{
					s_objSingleton = new CostumeDataManager();
				}
				return s_objSingleton;
			}
		}

		private readonly List<CostumeData> m_costumeList = new List<CostumeData>();

		/// <summary>
		/// The key of a costume's models and name, e.g. "0_2" for costume 2 of character 0.
		/// </summary>
		public static string CostumeIDString(int _idCharacter, int _idCostume)
		{
			return string.Format("{0}_{1}", _idCharacter, _idCostume);
		}

		public void SetData(string strCSV)
		{
			CSV2Class<CostumeDataCSV> csv = new CSV2Class<CostumeDataCSV>();
			csv.Load(strCSV);

			m_costumeList.Clear();
			foreach (CostumeDataCSV row in csv.All)
			{
				m_costumeList.Add(new CostumeData(row));
			}
			m_costumeList.Sort((a, b) => a.CostumeID.CompareTo(b.CostumeID));
		}

		public void DataClear()
		{
			m_costumeList.Clear();
		}

		/// <summary>
		/// Null when the table has no such costume.
		/// </summary>
		public CostumeData GetCostumeData(int _idCharacter, int _idCostume)
		{
			return m_costumeList.Find(data => data.CharacterID == _idCharacter && data.CostumeID == _idCostume);
		}

		/// <summary>
		/// The character's costumes by ascending CostumeID.
		/// </summary>
		public List<CostumeData> GetCostumeDataByCharacterID(int _idCharacter)
		{
			return m_costumeList.FindAll(data => data.CharacterID == _idCharacter);
		}
	}
}
