/*
 * Store entry for a permanent upgrade. Its level is the player's inventory count of the upgrade
 * item, shown as that many active children of the gauge holder. At a count of 6, the price and
 * button are hidden and a full label is shown. A successful purchase swaps in the next product
 * from ProductDataManager.GetSuccessional and redraws before the shared result handling runs.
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
    public class UpgradeProductItem : ProductItem,IRegularProductItem
    {
        public Image i_imgIcon;
        public Text i_txtName;
        public Transform i_tfmGageHolder;
        public Button i_btnPurchase;
        public Text i_txtFull;

        //각각 업그레이드 할때 셋팅
        public void SetData(ProductData objData)
        {
            m_objProductData = objData;

            long lUpgradeCount = 0;
            // A missing item counts as level 0.
            Item tItem = Inventory.Instance.GetItem(objData.ItemData.ID);
            if (tItem != null)
            {
                lUpgradeCount = tItem.Count;
            }

            //업그레이드 값 세팅
            SetData(objData.ItemData.ID, objData.ItemData.DisplayString, lUpgradeCount, objData.DisplayString);

            //full 확인하는 부분
            if(lUpgradeCount == 6)
            {
                SetFullUpgrade();
            }
            else
            {
                i_txtFull.gameObject.SetActive(false);
            }
        }

        //업그레이드 지속적 강화 의해서 세팅
        private void SetData(int nItemID, string strName, long lUpgradeCount, string strDescription)
        {
            i_imgIcon.sprite = ResourceManager.Instance.GetIcon(nItemID);
            i_txtName.text = strName;
            SetPrice();

            // All gauge children are disabled first, and then each loop pass activates one
            // inactive child, so a count of 3 lights three. Passes beyond the number of children
            // activate nothing.
            GameObjectTool.DisableAllChild(i_tfmGageHolder);

            while (lUpgradeCount > 0)
            {
                GameObject tObj = GameObjectTool.FindFirstSelfInactiveChild(i_tfmGageHolder);
                if (null != tObj)
                {
                    tObj.SetActive(true);
                }
                --lUpgradeCount;
            }
        }

        //Full 업그레이드 에 관한 설정
        private void SetFullUpgrade()
        {
            Debug.LogWarning("Upgrade 더 이상 못할 경우, Button Disable 하고, 나머지 UI도 바꿔줘야 함");
            i_txtPrice.gameObject.SetActive(false);
            i_btnPurchase.gameObject.SetActive(false);
            i_txtFull.gameObject.SetActive(true);
        }

        // override // Product에 설정
        public override void OnClick_Purchase()
        {
            Purchase(OnPurchaseResult);
        }


        //업그레이드 구매에 의해 다음단계 업그레이드를 불러옴
        public void OnPurchaseResult(BUY_RESULT_TYPE eResultType)
        {
            PopupManager.Instance.i_objConnectBilling.Close();

            if (eResultType == BUY_RESULT_TYPE.SUCCESS)
            {
                // On success, the entry becomes the next upgrade product and re-reads its level
                // from the inventory before OnResult_Buy runs the common handling.
                ProductData objNextUpgradeData = ProductDataManager.Instance.GetSuccessional(m_objProductData);
                SetData(objNextUpgradeData);
            }

            OnResult_Buy(eResultType);
        }
    }
}
