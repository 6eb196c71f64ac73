/*
 * Builds the earn-coin list by creating a row from the template object for each entry in
 * EarnCoinManager's data list and passing that entry to the row's EarnCoinItem.
 */
using UnityEngine;
using System.Collections.Generic;
using tangent.gamelib;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.lobby.store
{
	public class EarnCoinList : MonoBehaviour
	{
		public GameObject			i_objItemSource;
		
		/// <summary>
		/// Nothing already under the holder is removed, so each call adds one more row per entry.
		/// </summary>
		public void SetData (Transform tfmHolder)
		{
			List<EarnCoinData> arrData = EarnCoinManager.Instance.EarnCoinDataArray;
			foreach(EarnCoinData objData in arrData)
			{
				GameObject objItem = GameObjectTool.CreateAndAttach(i_objItemSource, tfmHolder, true);
				// The template must carry an EarnCoinItem component, or GetComponent returns null
				// here.
				EarnCoinItem comItem = objItem.GetComponent<EarnCoinItem>();
				comItem.SetData(objData);
			}
		}
	}
}
