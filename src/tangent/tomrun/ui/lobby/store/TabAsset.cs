using tangent.gamelib;
using tangent.gamelib.localization;
using tangent.tomrun.item;
using tangent.tomrun.ui.popup;
using tangent.tomrun.data;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.lobby.store
{
    /// <summary>
    /// Store tab listing event bundles followed by currency packs in one holder.
    /// </summary>
    public class TabAsset : TabWindow
    {
        /// <summary>
        /// Lets other code rebuild the tab, e.g. to make event products purchasable again.
        /// </summary>
        public delegate void ON_RESET_DATA();                         //이벤트 상품 구입가능하도록 만드는 델리게이트

        public Text i_txtTitle;                                       //상점
        public Transform i_tfmItemHolder;                             //아이템들이 들어가는 Holder 부분
        public EventProductList i_objEventProductList;                //이벤트 상품 리스트
        public RegularProductList i_objRegularProductList;            //일반 상품 리스트
        public GameObject i_objRefund;

        public static ON_RESET_DATA OnResetData;

        bool m_bInit;                                                 //최초 설정을 완료했는가를 판별하는 bool값

        //최초 세팅
        void Awake()
        {
            m_bInit = false;

            i_txtTitle.text = LocalizationManager.Instance.GetPhrase("UI","STORE_TITLE").Text;

            // The refund notice is shown only when the language is Korean.
            if( LocalizationManager.Instance.Language == SystemLanguage.Korean.ToString() )
            {
                i_objRefund.SetActive(true);
            }
            else
            {
                i_objRefund.SetActive(false);
            }
        }


        //상점주기 세팅
        protected override void OnOpen()
        {
            // A purchase completed outside the store is granted here, then the state is reset to
            // SaveSuccess with id -1 so it is granted once.
            if (SharedData.Instance.GetInAppPurchaseState() == SharedData.InAppPurchaseState.PurchaseSuccess)
            {
                ProductDataManager.Instance.AddProductToInventory(ProductDataManager.Instance.GetById(SharedData.Instance.GetInAppPurchaseId()));
                SharedData.Instance.inAppPurchaseState = string.Format("{0};{1}", -1, (int)SharedData.InAppPurchaseState.SaveSuccess);

                ConfirmPopup.Instance.Open(string.Empty, LocalizationManager.Instance.GetPhrase("UI", "NOTIGY_INAPP_PURCHASE_SUCCESS").Text, null, ConfirmPopup.BUTTON_TYPE.OK, false, false);
            }

            // Subscribed on each open and removed in Close, keeping a single subscription while
            // open.
            OnResetData += SetData;

            if (! m_bInit )
            {
                SetData();
                m_bInit = true;
            }
        }


        public override void Close()
        {
            base.Close();

            OnResetData -= SetData;
        }

        //최초 1회 대입 // 상점 데이터 값 대입
        public void SetData()
        {
            //상점 데이터값 대입전 초기화
            GameObjectTool.RemoveAllChild(i_tfmItemHolder);

            // Event items are created first so they appear above the regular packs.
            CreateEventProductList();
            CreateRegularProductList();
        }

        private void CreateEventProductList()
        {
            i_objEventProductList.SetData(i_tfmItemHolder);
        }

        private void CreateRegularProductList()
        {
            string strTitle = LocalizationManager.Instance.GetPhrase("UI", "SHOP_SUBTITLE_STORE").Text;
            i_objRegularProductList.SetData(i_tfmItemHolder, ITEM_CATEGORY_TYPE.GAME_CASH, strTitle);       //게임캐시를 불러들임
        }
    }
}
