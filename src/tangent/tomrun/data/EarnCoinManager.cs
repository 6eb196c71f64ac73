/*
 * Keeps the reward offers the player can still claim and records claimed offer IDs in a persisted
 * comma-separated PlayerPrefsString. SetData filters incoming rows against that record. Get grants
 * the reward and appends the ID, so the offer disappears from the next SetData result.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using tangent.tomrun.item;

namespace tangent.tomrun.data
{
	public class EarnCoinManager
	{
		private static EarnCoinManager s_objSingleton = null;
		public static EarnCoinManager Instance
		{
			get
			{
				if(null == s_objSingleton)
				{
					s_objSingleton = new EarnCoinManager();
				}
				return s_objSingleton;
			}
		}//(get)

		/// <summary>
		/// Comma-separated IDs already claimed, stored under the key EarnCoinAlreadyGetIDList.
		/// </summary>
		private PlayerPrefsString m_ppstrAlreadyGetIDList;

		// Available이 Active이며, Already Get ID List에 포함되지 않은 Coin만..
		private List<EarnCoinData> m_aData;

		private EarnCoinManager()
		{
			m_ppstrAlreadyGetIDList = PlayerPrefsString.Create("EarnCoinAlreadyGetIDList", string.Empty);
		}//

		public List<EarnCoinData> EarnCoinDataArray
		{
			// Null until the first non-null SetData.
			get { return m_aData; }
		}//(get)

		private string AlreadyGetIDListString
		{
			get{ return m_ppstrAlreadyGetIDList.Value; }
		}//(get)

		public void SetData(List<EarnCoinData> aData)
		{
			// Null empties the current list in place and leaves the claimed-ID record untouched.
			if(null == aData)
			{
				if(m_aData != null)
				{
					m_aData.Clear();
				}//if
				return;
			}//if

			List<EarnCoinData> aFiltered = new List<EarnCoinData>();

			string[] astrSplited = AlreadyGetIDListString.Split(new char[] {','});

			foreach(EarnCoinData objEach in aData)
			{
				// For example, with the record "A,B" and rows A, B and C all at Available 1, only
				// C is kept. An empty record splits into one empty string.
				if(objEach.Available == 1 && Array.Exists(astrSplited, strEach => (strEach == objEach.ID)) == false)
				{
					aFiltered.Add(objEach);
				}//if
			}//foreach

			m_aData = aFiltered;
		}//

		public void Get(EarnCoinData objData)
		{
			// 보상을 지급한다.
			ITEM_PREDEFINED_ID idItemReward = (ITEM_PREDEFINED_ID)Enum.Parse(typeof(ITEM_PREDEFINED_ID), objData.RewardItemID);
			// Enum.Parse throws on an unknown reward name before anything is granted or recorded.
			Inventory.Instance.AddItem(idItemReward, objData.RewardItemCount);

			// Update ID List
			string strAdded = string.Empty;
			// The comma is added only when the record already has IDs, so "" becomes "A" and "A"
			// becomes "A,B".
			if(AlreadyGetIDListString != string.Empty)
			{
				strAdded += ",";
			}//if
			strAdded += objData.ID;

			// The offer stays in the current list; it drops out only at the next SetData.
			m_ppstrAlreadyGetIDList.SetValue(AlreadyGetIDListString + strAdded);
		}//
	}//class
}//namespace
