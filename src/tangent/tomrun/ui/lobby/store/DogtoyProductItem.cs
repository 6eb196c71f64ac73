/*
 * Shows one dog-toy product in the store and lets the player buy or select it. SetData stores the
 * product, registers for inventory ADD events on that item, then fills in the icon, name, price,
 * buttons and state text. A successful purchase or a Select click makes the toy the current one
 * and re-dispatches ADD for every dog-toy item in the inventory. Each entry's listener then
 * refreshes its buttons. OnDestroy removes the listener registered by SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.data;
using tangent.tomrun.item;
using tangent.tomrun.resource;
using tangent.gamelib.localization;

namespace tangent.tomrun.ui.lobby.store
{
    public class DogtoyProductItem : ProductItem, IRegularProductItem
    {
        public Image i_imgIcon;
        public Text i_txtName;
        public Text i_txtState;

        public GameObject i_btnBuy;
        public GameObject i_btnEquip;
        public GameObject i_btnSelect;

        public void SetData(ProductData objData)
        {
            // Stored first because the private SetData and SetButtonState read m_objProductData.
            m_objProductData = objData;

            AddEventListener_ChangeState(objData.ItemData.ID);

            SetData(objData.ItemData.ID, objData.DisplayString);
            SetButtonState(); 
            SetStateString();
        }

        private void SetData(int nItemID, string strName)
        {
            i_imgIcon.sprite = ResourceManager.Instance.GetIcon(nItemID);
            i_txtName.text = strName;

            SetPrice();

            // 기본 본 무료지급
            if (m_objProductData.ItemData.ID == (int)ITEM_PREDEFINED_ID.DT_BONE1)
            {
                Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.DT_BONE1);
            }
        }

        private void SetButtonState()
        {
            // Ownership and selection are read fresh from Inventory and MyInfo on each call.
            bool bCurHave = Inventory.Instance.HasItem(m_objProductData.ItemData.ID);
            bool bCurSelect = MyInfo.Instance.CurrentDogtoyID == m_objProductData.ItemData.ID;

            // Exactly one button is active: Buy when the item is not owned, Select when owned but
            // not current, Equip when owned and current.
            i_btnBuy.SetActive(!bCurHave);
            i_btnSelect.SetActive(bCurHave && !bCurSelect);
            i_btnEquip.SetActive(bCurHave && bCurSelect);
        }

        void SetStateString()
        {
            // The text is the same fixed phrase whatever the button state is.
            i_txtState.text = LocalizationManager.Instance.GetPhrase("UI", "BOOSTS_FLYING_EQUIP_NOTICE").Text;
        }

        public override void OnClick_Purchase()
        {
            Purchase(OnPurchaseResult);
        }

        public void OnPurchaseResult(BUY_RESULT_TYPE eResultType)
        {
            // Selection happens before the parent's result handling, and only on success.
            if (eResultType == BUY_RESULT_TYPE.SUCCESS)
            {
                OnSelect_Dogtoy();
            }

            // 부모의 구매결과 핸들링 호출
            OnResult_Buy(eResultType);
        }

        public void OnClick_Select()
        {
            OnSelect_Dogtoy();
        }

        private void OnSelect_Dogtoy()
        {
            MyInfo.Instance.ChangeDogtoy(m_objProductData.ItemData.ID);
            SetButtonState();

            //강아지에 관련된 이뷴트의 그 퍼지컬 업데이트를 다시 등록해 준다. 
            Item[] items = Inventory.Instance.GetItemByCategory( ITEM_CATEGORY_TYPE.DOGTOY);

            int count = items.Length;
            // Walks the items from last to first, dispatching ADD with a zero count delta, so no
            // count changes but listeners for those items run again.
            while (count-- > 0)
            {
                Inventory.Instance.EventManager.Dispatch(InventoryEventType.ADD, items[count], 0);
            }
        }

        private void AddEventListener_ChangeState(int nID)
        {
            Inventory.Instance.EventManager.AddListener(InventoryEventType.ADD, nID, OnChange_State);
        }

        // The inventory outlives this entry, so its listener goes with it.
        private void OnDestroy()
        {
            // Guards entries destroyed before SetData ever ran, when no listener was registered.
            if (m_objProductData != null)
            {
                Inventory.Instance.EventManager.RemoveListener(InventoryEventType.ADD, m_objProductData.ItemData.ID, OnChange_State);
            }
        }

        /// <summary>
        /// The item and delta are ignored; any ADD for this ID just recomputes the buttons.
        /// </summary>
        private void OnChange_State(Item objItem, long lCountDelta)
        {
            SetButtonState();
        }

    }
}
