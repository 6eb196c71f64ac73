/*
 * Shows how many T_USE_RIDE items the inventory holds, formatted as "x" plus the count. The text
 * is set in Start and refreshed on every ADD or CONSUME event for that item; both listeners are
 * added in Awake and removed in OnDestroy so the inventory stops calling a destroyed component.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.item;

namespace tangent.tomrun.ui.lobby.main
{
	public class Vehicle : MonoBehaviour
	{
	    public Text 					i_txtVehicleAmount;
		
		void Awake ()
		{
			Inventory.Instance.EventManager.AddListener(InventoryEventType.ADD, ITEM_PREDEFINED_ID.T_USE_RIDE, OnChangeVehicleAmount);
			Inventory.Instance.EventManager.AddListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_USE_RIDE, OnChangeVehicleAmount);
		}

		void OnDestroy ()
		{
			Inventory.Instance.EventManager.RemoveListener(InventoryEventType.ADD, ITEM_PREDEFINED_ID.T_USE_RIDE, OnChangeVehicleAmount);
			Inventory.Instance.EventManager.RemoveListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_USE_RIDE, OnChangeVehicleAmount);
		}

		void Start ()
		{
			UpdateUI_VehicleAmount();
		}
		
		public void OnChangeVehicleAmount (Item objItem, long lCountDelta)
		{
			UpdateUI_VehicleAmount();
		}
		
		private void UpdateUI_VehicleAmount ()
		{
			// The handler ignores the delta and reads the full count, so a count of 2 always shows
			// "x2" whatever change triggered it.
			long lVehicleAmount = Inventory.Instance.GetItemCount(ITEM_PREDEFINED_ID.T_USE_RIDE);
			
			string strVehicleAmount = string.Format("x{0}", lVehicleAmount);
			
			i_txtVehicleAmount.text = strVehicleAmount;
		}
	}
}
