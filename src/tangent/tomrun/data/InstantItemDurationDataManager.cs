/*
 * Loads instant item duration rows from CSV and answers duration lookups by item and upgrade
 * level. GameDataManager reads it when a run starts.
 */
using UnityEngine;
using System.Collections.Generic;

using tangent.tomrun.item;

namespace tangent.tomrun.data
{
	public class InstantItemDurationDataManager : DataLoader
	{
		private static InstantItemDurationDataManager s_objSingleton;

		private List<InstantItemDurationData> m_aInstantItemDurationData = new List<InstantItemDurationData>();

		private InstantItemDurationDataManager()
		{
		}//

		public static InstantItemDurationDataManager Instance
		{
			get 
			{
				if(null == s_objSingleton)
				{
					s_objSingleton = new InstantItemDurationDataManager();
				}
				return s_objSingleton;
			}
		}//(get)

		#region DataLoader Interface
		public void DataClear()
		{
			// Reloading needs this call first, since SetData appends.
			if(m_aInstantItemDurationData != null)
			{
				m_aInstantItemDurationData.Clear();
			}//if
		}//

		public void SetData(string strCSV)
		{
			Debug.Log("Instant-Item Duration Data Loaded : " + strCSV);
			CSV2Class<InstantItemDurationDataFromCSV> objDataLoader = new CSV2Class<InstantItemDurationDataFromCSV>();
			objDataLoader.Load(strCSV);
			
			// Rows are appended to what is already loaded.
			for(int i=0; i<objDataLoader.All.Count; i++)
			{
				var objEach = objDataLoader.All[i];
				m_aInstantItemDurationData.Add( new InstantItemDurationData(objEach) );
			}//for
		}//
		#endregion //DataLoader Interface


		public float GetDuration(ITEM_PREDEFINED_ID eID, int nUpgrade)
		{
			// The int level widens to long for the shared lookup.
			return GetDuration((int)eID, nUpgrade);
		}//

		public float GetDuration(int nItemID, long lUpgrade)
		{
			// Linear search where both ID and level must match, and the first match wins.
			foreach(InstantItemDurationData objEach in m_aInstantItemDurationData)
			{
				if(objEach.ID == nItemID && objEach.Upgrade == lUpgrade)
				{
					return objEach.Duration;
				}//if
			}//foreach

			Debug.LogError("No Duration Data : " + nItemID + ", " + lUpgrade);
			// Pauses the editor and then returns 0, so callers get a zero duration.
			Debug.Break();
			return 0f;
		}//
	}//class
}//namespace
