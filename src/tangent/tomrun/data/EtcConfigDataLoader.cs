/*
 * Parses configuration CSV into EtcConfigData rows and hands the whole list to EtcConfigManager.
 * Clearing hands it null.
 */
using UnityEngine;

using tangent.tomrun.item;

namespace tangent.tomrun.data
{
	/// <summary>
	/// EtcConfig 이벤트 데이터 로딩을 담당
	/// </summary>
	public class EtcConfigDataLoader : DataLoader
	{
		
		public EtcConfigDataLoader()
		{
		}//
		
		#region DataLoader Interface
		public void DataClear()
		{
			EtcConfigManager.Instance.SetData(null);				
		}//
		
		public void SetData(string strCSV)
		{
			CSV2Class<EtcConfigData> objDataLoader = new CSV2Class<EtcConfigData>();
			objDataLoader.Load(strCSV);
			EtcConfigManager.Instance.SetData(objDataLoader.All);
		}//
		#endregion

	}//class
}//namespace
