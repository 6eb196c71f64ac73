using System;
using System.Collections.Generic;
using tangent.gamelib.localization;

namespace tangent.tomrun.data
{
	/// <summary>
	/// Costume names keyed by CostumeDataManager.CostumeIDString, in the language that is current
	/// when the table loads.
	/// </summary>
	public class CostumeNameManager : DataLoader
	{
		private static CostumeNameManager s_objSingleton;

		public static CostumeNameManager Instance
		{
			get
			{
				if (null == s_objSingleton)
				{
					s_objSingleton = new CostumeNameManager();
				}
				return s_objSingleton;
			}
		}

		private readonly Dictionary<string, string> m_nameList = new Dictionary<string, string>();

		public void SetData(string strCSV)
		{
			CSV2Class<DisplayStringCSV> csv = new CSV2Class<DisplayStringCSV>();
			csv.Load(strCSV);

			SUPPORTED_LANGUAGE_TYPE eLanguage = (SUPPORTED_LANGUAGE_TYPE)Enum.Parse(typeof(SUPPORTED_LANGUAGE_TYPE), LocalizationManager.Instance.Language);
			foreach (DisplayStringCSV row in csv.All)
			{
				m_nameList[row.ID] = row.GetStringByLanguage(eLanguage);
			}
		}

		public void DataClear()
		{
			m_nameList.Clear();
		}

		/// <summary>
		/// Empty for a costume the table does not name.
		/// </summary>
		public string GetNameByID(string _strCostumeID)
		{
			string strName;
			return m_nameList.TryGetValue(_strCostumeID, out strName) ? strName : string.Empty;
		}
	}
}
