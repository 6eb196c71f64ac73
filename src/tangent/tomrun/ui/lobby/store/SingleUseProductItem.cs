/*
 * Store entry for a consumable item that also shows how many the player holds. SetData subscribes
 * to the inventory's add and consume events for the item, stores the product, and fills the icon,
 * name, price and state line. Each later add or consume event rebuilds only the state line.
 * OnDestroy unsubscribes using the stored product's item id.
 */
using tangent.gamelib;
using tangent.gamelib.localization;
using tangent.tomrun.item;
using tangent.tomrun.resource;
using tangent.tomrun.ui.popup;
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.lobby.store
{
    public class SingleUseProductItem : ProductItem, IRegularProductItem
    {
        public Image i_imgIcon;             //아이템이미지
        public Text i_txtName;              //아이템이름
        public Text i_txtState;             //세부사항 ex) 보유 Item 개수

        public void SetData(ProductData objData)
        {
            // Listeners are added on every call and removed when the entry is destroyed.
            AddEventListener_ChangeItemAmount(objData.ItemData.ID);
            // Must be assigned before the private SetData, because SetPrice and SetStateString
            // both read it.
            m_objProductData = objData;

            SetData(objData.ItemData.ID, objData.DisplayString);
        }

        private void SetData(int nItemID, string strName)
        {
            //1.아이템
            i_imgIcon.sprite = ResourceManager.Instance.GetIcon(nItemID);
            i_txtName.text = strName;
            SetPrice();

            //2.세부사항
            SetStateString();
        }

        private void SetStateString()
        {
            string strState = string.Empty;

            // The random box gets a fixed localized description instead of a held count.
            if (m_objProductData.ItemData.ID == (int)ITEM_PREDEFINED_ID.T_RANDOM_BOX)
            {
                //랜덤상자의 경우
                strState = LocalizationManager.Instance.GetPhrase("UI", "SHOP_ITEM_DESCRIPTION_RANDOM_BOX").Text;
            }
            else
            {
                //일반 상품의 경우 - Apeend Item State Description
                //보유중 xxx개
                string str = LocalizationManager.Instance.GetPhrase("UI", "SHOP_ITEM_DESCRIPTION_REMAIN_COUNT").Text;
                // The localized phrase is used as a format string, and its {0} receives the item's
                // inventory count.
                strState = string.Format(str, Inventory.Instance.GetItem(m_objProductData.ItemData.ID).Count);
            }

            i_txtState.text = strState;
        }

        //보유 수량 변경 감지 설정
        private void AddEventListener_ChangeItemAmount(int nItemID)
        {
            Inventory.Instance.EventManager.AddListener(InventoryEventType.ADD, nItemID, OnChange_ItemAmount);
            Inventory.Instance.EventManager.AddListener(InventoryEventType.CONSUME, nItemID, OnChange_ItemAmount);
        }

        // The inventory outlives this entry, so its listeners go with it.
        private void OnDestroy()
        {
            // Null only when SetData never completed, in which case nothing was subscribed.
            if (m_objProductData != null)
            {
                Inventory.Instance.EventManager.RemoveListener(InventoryEventType.ADD, m_objProductData.ItemData.ID, OnChange_ItemAmount);
                Inventory.Instance.EventManager.RemoveListener(InventoryEventType.CONSUME, m_objProductData.ItemData.ID, OnChange_ItemAmount);
            }
        }

        /// <summary>
        /// Both arguments are ignored, and the count is read again from the inventory.
        /// </summary>
        public void OnChange_ItemAmount(Item objItem, long lCountDelta)
        {
            SetStateString();
        }
    }
}
