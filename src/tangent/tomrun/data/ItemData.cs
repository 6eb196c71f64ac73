/*
 * Turns one item CSV row into typed fields, filling defaults for optional blank columns. It
 * resolves its icon through ResourceManager on each access and holds a display string that
 * ItemDataManager sets later.
 */
using UnityEngine;
using System;

using tangent.tomrun.item;
using tangent.tomrun.resource;

namespace tangent.tomrun.data
{	
	/// <summary>
	/// 아이템에 대한 정보를 가짐
	/// </summary>
	public class ItemData
	{
		#region Filed - 데이터 관련 멤버변수
		public readonly int ID;
		public readonly int StartingPointConsumeLimit;
		public readonly int StartingPointDisplayOrder;
		public readonly ITEM_CATEGORY_TYPE CategoryType;
		public readonly ITEM_CONSUME_PLACE_TYPE ConsumePlaceType;
		#endregion

		public ItemData(ItemDataCSV _dataCSV)
		{
			this.ID = ItemDataCSV.ConvertItemId(_dataCSV.ID);
			if(_dataCSV.StartingPointConsumeLimit != null && _dataCSV.StartingPointConsumeLimit.Length > 0)
			{
				// Convert.ToInt32 throws on non-numeric text.
				this.StartingPointConsumeLimit = Convert.ToInt32(_dataCSV.StartingPointConsumeLimit);
			}
			else
			{
				// A blank limit becomes int.MaxValue, so the value acts as no limit.
				this.StartingPointConsumeLimit = int.MaxValue;
			}//if~else
			
			if(_dataCSV.StartingPointDisplayOrder != null && _dataCSV.StartingPointDisplayOrder.Length > 0)
			{
				this.StartingPointDisplayOrder = Convert.ToInt32(_dataCSV.StartingPointDisplayOrder);
			}
			else
			{
				this.StartingPointDisplayOrder = 0;
			}//if~else
			
			// Category has no default, so Enum.Parse throws on a blank or unknown name.
			this.CategoryType = (ITEM_CATEGORY_TYPE)Enum.Parse(typeof(ITEM_CATEGORY_TYPE), _dataCSV.Category);
			
			if(_dataCSV.ConsumePlace != null && _dataCSV.ConsumePlace.Length > 0)
			{
				this.ConsumePlaceType = (ITEM_CONSUME_PLACE_TYPE)Enum.Parse(typeof(ITEM_CONSUME_PLACE_TYPE), _dataCSV.ConsumePlace);
			}
			else
			{
				// A blank consume place becomes the NULL member.
				this.ConsumePlaceType = ITEM_CONSUME_PLACE_TYPE.NULL;
			}//if~else
		}//

		// Item Index를 통해 해당되는 Icon Sprite를 반환
		public Sprite IconSprite 
		{
			get
			{ 
				// Looked up on every access; nothing is cached here.
				return ResourceManager.Instance.GetIcon( this.ID );
			}//
		}//(get)

		/// <summary>
		/// Null until ItemDataManager.ApplyDisplayString finds a string for this item.
		/// </summary>
		private string m_displayString;
		public string DisplayString
		{
			get{ return m_displayString; }
			set{ m_displayString = value; }
		}//
	}//class
}//namespace
