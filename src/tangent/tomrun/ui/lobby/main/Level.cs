/*
 * Shows the player's level as the inventory count of S_MULTIPLY_SCORE. The text is set in Start
 * and again whenever the inventory reports an ADD for that item; the listener is added in Awake
 * and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.data;
using tangent.tomrun.item;
using tangent.tomrun.ui.lobby;

namespace tangent.tomrun.ui.lobby.main
{
	public class Level : MonoBehaviour
	{
	    public Text i_txtLevel;
		
		void Awake ()
		{
			Inventory.Instance.EventManager.AddListener(InventoryEventType.ADD, ITEM_PREDEFINED_ID.S_MULTIPLY_SCORE, OnChangeScoreMultiplier);
		}

		void OnDestroy ()
		{
			Inventory.Instance.EventManager.RemoveListener(InventoryEventType.ADD, ITEM_PREDEFINED_ID.S_MULTIPLY_SCORE, OnChangeScoreMultiplier);
		}

		void Start ()
		{
			UpdateUI_Level();
		}
		
		public void OnChangeScoreMultiplier (Item objItem, long lCountDelta)
		{
			UpdateUI_Level();
		}
		
		private void UpdateUI_Level ()
		{
			long lLevel = Inventory.Instance.GetItemCount(ITEM_PREDEFINED_ID.S_MULTIPLY_SCORE);
			
			// Unity rich text colours only the "Lv." prefix white; a count of 3 shows "Lv.3".
			string strLevel = string.Format("<color=white>Lv.</color>{0}", lLevel);
			
			i_txtLevel.text = strLevel;
		}
	}
}
