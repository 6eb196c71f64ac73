using tangent.gamelib;
using tangent.gamelib.localization;
using tangent.tomrun.item;
using tangent.tomrun.ui.popup;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.lobby.store
{
    /// <summary>
    /// Upgrade tab; only the regular upgrade list is built.
    /// </summary>
    public class TabUpgrade : TabWindow
    {
        public Transform i_tfmItemHolder;                             //아이템들이 들어가는 Holder 부분

        public EventProductList i_objEventProductList;                //상점 최상위 부분
        public RegularProductList i_objRegularProductList;            //일반 상품의 최상위 부분

        bool m_bInit;                                                 //최초 설정을 완료했는가를 판별하는 bool값

        //최초 세팅
        void Awake()
        {
            m_bInit = false;
        }


        //상점주기 세팅
        protected override void OnOpen()
        {
            if (!m_bInit)
            {
                SetData();
                m_bInit = true;
            }
        }



        //최초 1회 대입 // 상점 데이터 값 대입
        private void SetData()
        {
            //상점 데이터값 대입전 초기화
            GameObjectTool.RemoveAllChild(i_tfmItemHolder);

            CreateRegularProductList(); //일반 리스트 상품 데이터 값 대입
        }

        private void CreateEventProductList()
        {
            i_objEventProductList.SetData(i_tfmItemHolder);
        }

        private void CreateRegularProductList()
        {
            string strTitle = LocalizationManager.Instance.GetPhrase("UI", "SHOP_SUBTITLE_UPGRADE").Text;
            i_objRegularProductList.SetData(i_tfmItemHolder, ITEM_CATEGORY_TYPE.UPGRADE, strTitle);
        }

        


    }
}
