using System;
using System.Collections.Generic;
using tangent.gamelib.localization;

namespace tangent.tomrun.data
{
	/// <summary>
	/// The country table is a string table: ID is the country code, the language columns its name.
	/// Names are taken in the language that is current when the table loads.
	/// </summary>
	public class CountryDataLoader : DataLoader
	{
		public void SetData(string strCSV)
		{
			CSV2Class<DisplayStringCSV> csv = new CSV2Class<DisplayStringCSV>();
			csv.Load(strCSV);

			SUPPORTED_LANGUAGE_TYPE eLanguage = (SUPPORTED_LANGUAGE_TYPE)Enum.Parse(typeof(SUPPORTED_LANGUAGE_TYPE), LocalizationManager.Instance.Language);
			List<CountryData> countryList = new List<CountryData>();
			foreach (DisplayStringCSV row in csv.All)
			{
				countryList.Add(new CountryData(row.ID, row.GetStringByLanguage(eLanguage)));
			}
			CountryDataManager.Instance.CountryDataArray = countryList.ToArray();
		}

		public void DataClear()
		{
			CountryDataManager.Instance.CountryDataArray = new CountryData[0];
		}
	}
}
