using tangent.gamelib;
using tangent.gamelib.localization;
using tangent.tomrun.item;
using tangent.tomrun.ui.popup;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.lobby.store
{
    /// <summary>
    /// Free coin tab, built once on first open.
    /// </summary>
    public class TabFreeCoin : TabWindow
    {
        public Transform i_tfmItemHolder;                             //아이템들이 들어가는 Holder 부분

        public EarnCoinList i_objEarnCoinList;                        //무료 코인 리스트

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

            i_objEarnCoinList.SetData(i_tfmItemHolder);
        }
    }
}
