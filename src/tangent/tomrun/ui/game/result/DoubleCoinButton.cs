/*
 * Hides the double-coin purchase button once the inventory holds the 2x coin item and shows the
 * disabled object instead. It re-checks on enable and on every inventory add of that item; the
 * listener is registered in Awake and removed in OnDestroy.
 */
using tangent.tomrun.item;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.game.result
{
    public class DoubleCoinButton : MonoBehaviour
    {
        public Button i_btnDoubleCoin;
        public GameObject i_objDisable;
        
        private void Awake()
        {
            Inventory.Instance.EventManager.AddListener(InventoryEventType.ADD, ITEM_PREDEFINED_ID.COIN_2X_OBTAIN, OnPurchaseDoubleCoinItem);
        }

        private void OnDestroy()
        {
            Inventory.Instance.EventManager.RemoveListener(InventoryEventType.ADD, ITEM_PREDEFINED_ID.COIN_2X_OBTAIN, OnPurchaseDoubleCoinItem);  
        }

        private void OnEnable()
        {
            Check();
        }

        private void OnPurchaseDoubleCoinItem(Item objItem, long lCount)
        {
            Check();
        }

        /// <summary>
        /// A count above zero hides and disables the button and shows i_objDisable; a count of zero
        /// shows an interactable button.
        /// </summary>
        private void Check()
        {
            bool a_bCoinItem = 0 < Inventory.Instance.GetItemCount(ITEM_PREDEFINED_ID.COIN_2X_OBTAIN);
            i_btnDoubleCoin.interactable = !a_bCoinItem;
            i_btnDoubleCoin.gameObject.SetActive(!a_bCoinItem);
            i_objDisable.SetActive(a_bCoinItem);
        }
    }
}
