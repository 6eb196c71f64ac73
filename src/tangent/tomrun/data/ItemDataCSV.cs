/*
 * CSV row for one item, with helpers that turn item ID text into integer IDs. ConvertItemId
 * accepts an ITEM_PREDEFINED_ID name or a number, and the list helper applies it to each part of a
 * semicolon-separated list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using tangent.tomrun.item;

namespace tangent.tomrun.data
{	
	/// <summary>
	/// CSV에 해당하는 Line 하나를 정의.
	/// </summary>
	public class ItemDataCSV : CSV2ClassBase
	{
		public ItemDataCSV()
		{
		}//

		public static System.Collections.Generic.HashSet<int> ConvertItemIdListToHashSet(string _strIdItemList)
		{
			System.Collections.Generic.HashSet<int> hashIdItem = null;
			// Null or empty input returns null rather than an empty set.
			if(_strIdItemList != null && _strIdItemList.Length > 0)
			{
				hashIdItem = new System.Collections.Generic.HashSet<int>();
						
				// Empty parts are dropped, so "A;;B" gives two entries, and repeated IDs collapse
				// into one.
				string[] splitedList = _strIdItemList.Split(ITEM_ID_DELIMITER_CHAR_LIST, System.StringSplitOptions.RemoveEmptyEntries);
				foreach(string strEach in splitedList)
				{
					hashIdItem.Add(ConvertItemId(strEach));
				}//for
			}//if
			
			return hashIdItem;
		}//
		
		public static int ConvertItemId(string _idItem)
		{
			if(string.IsNullOrEmpty(_idItem) == true)
			{
				// A missing ID is treated as the text "0".
				_idItem = "0";
			}//if

			int nParsed = 0;

			ITEM_PREDEFINED_ID id = ITEM_PREDEFINED_ID.NULL;
			try
			{
				// Enum.Parse also accepts numeric text, so a plain number can resolve here too.
				id = (ITEM_PREDEFINED_ID)Enum.Parse(typeof(ITEM_PREDEFINED_ID), _idItem);
			}
			catch
			{
			}//
			
			// Parsing that fails or resolves to NULL falls back to plain integer conversion.
			if(id == ITEM_PREDEFINED_ID.NULL)
			{
				try
				{
					nParsed = Convert.ToInt32(_idItem);
				}
				catch(Exception)
				{
					Debug.LogError("Parsing Error : " + _idItem);
					// After logging and pausing the editor, the method returns 0.
					Debug.Break();
				}//
			}
			else
			{
				nParsed = (int)id;
			}//if~else
			
			return nParsed;
		}//
		
		private static char[] ITEM_ID_DELIMITER_CHAR_LIST = new char[1]{ ';' };
		
		public string ID
		{
			get;
			private set;
		}
		public string StartingPointConsumeLimit
		{
			get;
			private set;
		}
		public string StartingPointDisplayOrder
		{
			get;
			private set;
		}
		public string Category
		{
			get;
			private set;
		}
		public string ConsumePlace
		{
			get;
			private set;
		}
	}//class
}//namespace
