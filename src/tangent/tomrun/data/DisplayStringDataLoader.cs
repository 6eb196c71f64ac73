/*
 * Loader for one display-string category; it remembers a string data ID and a category and passes
 * received CSV text to the shared DisplayStringManager under that category.
 */
using UnityEngine;

namespace tangent.tomrun.data
{
	/// <summary>
	/// 디스플레이 스트링 데이터 로더
	/// </summary>
	public class DisplayStringDataLoader : DataLoader
	{
		public readonly DataGID.StringDataGID DataGid;		
		public readonly DISPLAYSTRING_CATEGORY_TYPE CategoryType;

		public DisplayStringDataLoader(DataGID.StringDataGID _dataGid, DISPLAYSTRING_CATEGORY_TYPE _categoryType)
		{
			this.DataGid = _dataGid;
			this.CategoryType = _categoryType;
		}

		#region DataLoader Interface
		public void DataClear()
		{
		}//

		/// <summary>
		/// Forwards to the singleton, which fills the LocalizationManager for every language chosen
		/// in Setup.
		/// </summary>
		public void SetData(string _strCSV)
		{
			DisplayStringManager.Instance.SetDataFromCSVString(this.CategoryType, _strCSV);
		}//
		#endregion


	}//class	
}//namespace
