/*
 * Holds every item row from CSV, indexed both by numeric ID and by category. It also copies each
 * item's display text in the current language into ItemData. Items must be loaded before
 * ApplyDisplayString, which does nothing while no items are held.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using tangent.tomrun.item;

namespace tangent.tomrun.data
{
	/// <summary>
	/// 모든 아이템 정보들을 보관 및 관리
	/// </summary>
	public class ItemDataManager : DataLoader
	{
		private static ItemDataManager s_objSingleton;

		public static ItemDataManager Instance
		{
			get 
			{
				if(null == s_objSingleton)
				{
					s_objSingleton = new ItemDataManager();
				}

				return s_objSingleton;
			}
		}//(get)

		/// <summary>
		/// One ItemData per ID; the category index below shares the same objects.
		/// </summary>
		private Dictionary<int, ItemData> m_itemListById = new Dictionary<int, ItemData>();
		private Dictionary<ITEM_CATEGORY_TYPE, HashSet<ItemData>> m_itemListByCategory = new Dictionary<ITEM_CATEGORY_TYPE, HashSet<ItemData>>();

		private ItemDataManager()
		{
		}//

		#region DataLoader Interface
		public void DataClear()
		{
			if(m_itemListById != null)
			{
				m_itemListById.Clear();
			}//if
			
			if(m_itemListByCategory != null)
			{
				m_itemListByCategory.Clear();
			}//if
		}//
		
		public void SetData(string strCSV)
		{
			Debug.Log("Item Data Loaded : " + strCSV);
			CSV2Class<ItemDataCSV> objDataLoader = new CSV2Class<ItemDataCSV>();
			objDataLoader.Load(strCSV);
			
			foreach(ItemDataCSV objEach in objDataLoader.All)
			{
				// Save by ItemID
				ItemData objData = new ItemData(objEach);
				// Dictionary.Add throws on a repeated ID, whether within one CSV or across calls
				// without DataClear.
				m_itemListById.Add(objData.ID, objData);

				// Save by Category
				HashSet<ItemData> itemListCategory = null;
				// The category set is created on first use of each category.
				m_itemListByCategory.TryGetValue(objData.CategoryType, out itemListCategory);
				if(itemListCategory == null)
				{
					itemListCategory = new HashSet<ItemData>();
					m_itemListByCategory.Add(objData.CategoryType, itemListCategory);
				}//if
				itemListCategory.Add(objData);
			}//
		}//
		#endregion //DataLoader Interface
		
		public ItemData GetById(ITEM_PREDEFINED_ID _idItem)
		{
			return GetById( (int)_idItem );
		}//

		public ItemData GetById(int _idItem)
		{
			ItemData result = null;
			m_itemListById.TryGetValue(_idItem, out result);
			// Null when the ID is not loaded.
			return result;
		}//

		public HashSet<ItemData> GetByCategory(ITEM_CATEGORY_TYPE _categoryType)
		{
			HashSet<ItemData> result = null;
			m_itemListByCategory.TryGetValue(_categoryType, out result);
			// Null rather than an empty set when no item has the category.
			return result;
		}//

		public void ApplyDisplayString(List<DisplayStringCSV> _displayStringCSVList)
		{
			if(_displayStringCSVList == null)
			{
				return;
			}//if

			if(m_itemListById != null && m_itemListById.Count > 0)
			{
				// The current language name must be a SUPPORTED_LANGUAGE_TYPE member, or
				// Enum.Parse throws.
				SUPPORTED_LANGUAGE_TYPE objLang = (SUPPORTED_LANGUAGE_TYPE)Enum.Parse(typeof(SUPPORTED_LANGUAGE_TYPE), tangent.gamelib.localization.LocalizationManager.Instance.Language);
				foreach(DisplayStringCSV objEach in _displayStringCSVList)
				{
					ItemData itemData = null;
					// Rows whose ID matches no loaded item are skipped.
					if(m_itemListById.TryGetValue( ItemDataCSV.ConvertItemId(objEach.ID), out itemData ))
					{
						itemData.DisplayString = objEach.GetStringByLanguage(objLang);
					}//if
				}//foreach
			}//if
		}//
	}//class
}//namespace
