/*
 * Hands EarnCoin CSV text to EarnCoinManager after parsing it into EarnCoinData rows. Clearing
 * passes null, which empties the manager's list.
 */
using UnityEngine;

using tangent.tomrun.item;

namespace tangent.tomrun.data
{
	/// <summary>
	/// EarnCoin 이벤트 데이터 로딩을 담당
	/// </summary>
	public class EarnCoinDataLoader : DataLoader
	{
		
		public EarnCoinDataLoader()
		{
		}//
		
		#region DataLoader Interface
		public void DataClear()
		{
			EarnCoinManager.Instance.SetData(null);				
		}//
		
		public void SetData(string strCSV)
		{
			CSV2Class<EarnCoinData> objDataLoader = new CSV2Class<EarnCoinData>();
			objDataLoader.Load(strCSV);
			// The manager keeps only a filtered copy of these rows.
			EarnCoinManager.Instance.SetData(objDataLoader.All);
		}//
		#endregion

	}//class
}//namespace
