/*
 * Parses item display string CSV and hands the rows to ItemDataManager, which stores each item's
 * text in the current language. Clearing does nothing here.
 */
using UnityEngine;

using tangent.tomrun.item;

namespace tangent.tomrun.data
{
	/// <summary>
	/// Item
	/// </summary>
	public class ItemStringLoader : DataLoader
	{
		
		public ItemStringLoader()
		{
		}//
		
		#region DataLoader Interface
		public void DataClear()
		{	
		}//
		
		public void SetData(string strCSV)
		{
			CSV2Class<DisplayStringCSV> objDataLoader = new CSV2Class<DisplayStringCSV>();
			objDataLoader.Load(strCSV);
			ItemDataManager.Instance.ApplyDisplayString(objDataLoader.All);
		}//
		#endregion
	}//class
}//namespace
