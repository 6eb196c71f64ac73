/*
 * Duration row keyed by numeric item ID and upgrade level, built from a CSV row whose item ID may
 * be an enum name or a number.
 */
using UnityEngine;

namespace tangent.tomrun.data
{	
	/// <summary>
	/// InstantItemDurationData
	/// </summary>
	public class InstantItemDurationData
	{
		public int ID;
		public long Upgrade;
		public float Duration;

		public InstantItemDurationData(InstantItemDurationDataFromCSV objDataFromCSV)
		{
			// ConvertItemId gives 0 for text that is neither an item name nor a number.
			ID = ItemDataCSV.ConvertItemId(objDataFromCSV.ID);
			Upgrade = objDataFromCSV.Upgrade;
			Duration = objDataFromCSV.Duration;
		}//
	}//class
}//namespace
