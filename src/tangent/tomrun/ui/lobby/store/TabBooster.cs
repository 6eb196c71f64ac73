using System.Collections.Generic;
using tangent.gamelib;
using tangent.gamelib.localization;
using tangent.tomrun.item;
using tangent.tomrun.ui.popup;
using tangent.tomrun.data;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.lobby.store
{
    //부스터 아이템 범주
    //Item ID는 "ItemDataList.xls" 참고
    public class TabBooster : TabWindow
    {
        /// <summary>
        /// Boost tab: single-use items and dog toys share one holder, upgrades use another.
        /// </summary>
        public Text i_txtTitle;                                 //Boosters 코인
        public Transform i_tfmUseItemHolder;                    //아이탬들이 들어갈 곳
        public Transform i_tfmUpgradeHolder;                    //업그레이드 아이템들이 들어갈 곳

        public RegularProductList i_objUseItemProductList;      //한번쓰고 버려지는 아이템들
        public RegularProductList i_objDogtoyProductList;       //강아지 장난감
        public RegularProductList i_objUpgradeProductList;      //지속적 강화 부분

        public Text i_txtUseItem;                               //0x_X Single Use Items
        public Text i_txtUpgrade;                               //0x_X Upgrades

        bool m_bInit;                                           //초기 셋팅 판별

        List<GameObject> m_listSubMissionSkipItem;

        //최초 세팅
        void Awake()
        {
            m_bInit = false;
        }

        protected override void OnOpen()
        {
            if (!m_bInit)
            {
                SetData();
                m_bInit = true;
            }
        }


        //데이터 값 대입
        private void SetData()
        {
            //타이틀 세팅
            i_txtTitle.text = LocalizationManager.Instance.GetPhrase("UI", "BOOSTS_TITLE").Text;
            i_txtUseItem.text = LocalizationManager.Instance.GetPhrase("UI", "BOOSTS_USE_ITEM").Text;
            i_txtUpgrade.text = LocalizationManager.Instance.GetPhrase("UI", "BOOSTS_UPGRADES").Text;

            //최상위 깨끗이 지워줌
            GameObjectTool.RemoveAllChild(i_tfmUseItemHolder);

            //1) 한번쓰고 버려지는 아이템들 
            CreateUseItemProductList();
            //2) 강아지 장난감
            CreateDogtoyProductList();
            //3) 영구적 강화 부분 
            CreateUpgradeProductList();
        }

      

        //일회성 아이템 세팅
        private void CreateUseItemProductList()
        {
            string strTitle = LocalizationManager.Instance.GetPhrase("UI", "SHOP_SUBTITLE_SINGLEUSE").Text;
            i_objUseItemProductList.SetData(i_tfmUseItemHolder, ITEM_CATEGORY_TYPE.TICKET, strTitle);
        }

        //강아지 장난감

        private void CreateDogtoyProductList()
        {
            // Dog toys are appended to the same holder after single-use items, without a title.
            i_objDogtoyProductList.SetData(i_tfmUseItemHolder, ITEM_CATEGORY_TYPE.DOGTOY, null);
        }

        //업그레이드
        private void CreateUpgradeProductList()
        {
            string strTitle = LocalizationManager.Instance.GetPhrase("UI", "SHOP_SUBTITLE_UPGRADE").Text;
            i_objUpgradeProductList.SetData(i_tfmUpgradeHolder, ITEM_CATEGORY_TYPE.UPGRADE, strTitle);
        }
    }
}
