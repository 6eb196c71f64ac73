/*
 * Base class for store entries that keeps the product data, shows its price and runs the purchase
 * round trip. Purchase opens the billing popup and passes the product and a result callback to
 * ProductDataManager.Buy. OnResult_Buy closes that popup and then acts on the result. On success
 * it calls the virtual SetPurchasable, so subclasses can refresh or hide themselves. OnEnable
 * re-runs that check whenever an entry that already has data becomes active again.
 */
using tangent.gamelib.localization;
using tangent.tomrun.resource;
using tangent.tomrun.ui.popup;
using tangent.tomrun.item;
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.lobby.store
{
    public class ProductItem : MonoBehaviour
    {
        public Image i_imgCurrencyIcon;      //코인or키
        public Text i_txtPrice;              //코인or키 비용

       protected  ProductData m_objProductData;   //@@ 모든 Item들이 가질수 있는 (개별 데이터)data

        private void OnEnable()
        {
            Debug.Log("ProductItem_OnEnable=============");
            // Skipped before any SetData, since subclasses read the product data in
            // SetPurchasable.
            if ( m_objProductData != null )
            {
                SetPurchasable();
            }
        }
        //비용 세팅
        protected void SetPrice()
        {
            Debug.Log("ProductItem_SetPrice=============");
            //구매 타입이 현금이면 ex) 2300원
            if(m_objProductData.PaymentType == ITEM_PREDEFINED_ID.CASH)
            {
                i_imgCurrencyIcon.enabled = false;
                i_txtPrice.text = m_objProductData.CashPrice;
            }
            //ex) 18200
            else
            {
                i_imgCurrencyIcon.sprite = ResourceManager.Instance.GetIcon((int)m_objProductData.PaymentType);
                i_txtPrice.text = m_objProductData.Price.ToString();
            }
        }
        //구매버튼
        public virtual void OnClick_Purchase()
        {
            Purchase(OnResult_Buy);
        }

        //구매
        public void Purchase(System.Action<BUY_RESULT_TYPE> fnOnBuyResult)
        {
            //결제진행중을 보여줌
            PopupManager.Instance.i_objConnectBilling.Open();
            //실제 결제 연결 부분
            ProductDataManager.Instance.Buy(m_objProductData, fnOnBuyResult);
        }
        //구매에 따른 결과값 enum을 통해 성공, 킈 부족등의 데이터 설정
        public void OnResult_Buy(BUY_RESULT_TYPE eResultType)
        {
            Debug.Log("ProductItem_OnResult_Buy=============");
            //@@ 결제진행 팝업은 항상 닫아줌
            PopupManager.Instance.i_objConnectBilling.Close();

            switch (eResultType)
            {
                //결제 성공
                case BUY_RESULT_TYPE.SUCCESS:
                    Debug.LogWarning("Success to purchase");
                    OnSuccess_Purchase();                           //판매 완료를 위한 데이터 세팅
                    break;

                //오류
                case BUY_RESULT_TYPE.FAIL_INVALID_ARGUMENT:
                    break;

                ///결제 실패
                //코인 부족
                case BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_COIN:
                    Debug.LogWarning("Not enough coins");
                    PopupManager.Instance.i_objNotEnoughAsset.Open(m_objProductData);
                    // Runs after Open because GetComponentsInChildren without arguments skips
                    // inactive objects. Every child Text named Text_Description has its text
                    // replaced with a fixed message.
                    foreach (Text text in PopupManager.Instance.i_objNotEnoughAsset.GetComponentsInChildren<Text>())
                    {
                        if (text.name == "Text_Description")
                        {
                            text.text = "金币不足！";
                        }
                    }
                    break;
                //키 부족
                case BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_KEY:
                    Debug.LogWarning("Not enough keys");
                    PopupManager.Instance.i_objNotEnoughAsset.Open(m_objProductData);
                    foreach (Text text in PopupManager.Instance.i_objNotEnoughAsset.GetComponentsInChildren<Text>())
                    {
                        Debug.Log(text.text + "=======--------=======" + text.name);
                        if ("Text_Description" == text.name)
                        {
                            text.text = "砖石的数量不足！";
                        }
                    }
                    break;
                //처리 실패
                case BUY_RESULT_TYPE.FAIL_BILLING_PROCESS_FAIL:
                    Debug.LogWarning("Fail billing process");
                    break;
                //사용자 취소
                case BUY_RESULT_TYPE.FAIL_BILLING_CANCELED:
                    Debug.LogWarning("Cancel billing");
                    break;
            }
        }
        //판매 완료를 위한 데이터 세팅
        public void OnSuccess_Purchase()
        {
            SetPurchasable();
        }
 
        //판매가능 또는 판매 완료를 판별
        //이벤트 상품만 구매 판별시 필요 하여 여기서만 가상 처리
        public virtual void SetPurchasable()
        {
        }

    }
}
