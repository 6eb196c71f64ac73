/*
 * Store entry that sells skipping one sub-mission. Unlike ProductItem entries, it holds a Mission
 * rather than product data. SetData derives the item id, name, state text, payment icon and price
 * from the mission. OnClick_Purchase gets its result directly from MissionManager.SkipMission,
 * with no billing popup.
 */
using tangent.gamelib;
using tangent.gamelib.localization;
using tangent.tomrun.data;
using tangent.tomrun.item;
using tangent.tomrun.resource;
using tangent.tomrun.ui.popup;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.lobby.store
{
    public class SkipSubMissionProductItem : MonoBehaviour
    {
        public Image i_imgIcon;             //아이템이미지
        public Text i_txtName;              //아이템이름
        public Text i_txtState;             //상태

        public Image i_imgPaymentIcon;      //구매시 필요 아이템아이콘
        public Text i_txtPrice;             //구매비용

        Mission m_objSubMission = null;

        //서브미션을 스킵하기 위한 세팅
        public void SetData(Mission objSubMission)
        {
            // Kept for OnClick_Purchase, which skips this mission.
            m_objSubMission = objSubMission;
            // Skip item ids are laid out consecutively from T_SKIP_MISSION_1 by mission
            // index, e.g. index 2 uses T_SKIP_MISSION_1 + 2.
            int nItemID = (int)ITEM_PREDEFINED_ID.T_SKIP_MISSION_1 + objSubMission.Index;
            // The name comes from the skip item's data and the state text from the mission itself.
            string strName = ItemDataManager.Instance.GetById(nItemID).DisplayString;
            string strState = objSubMission.DisplayString;
            // The skip type's numeric value doubles as the id of the currency icon, as in
            // ProductItem.SetPrice.
            int nPaymentType = (int)objSubMission.eSkipType;
            int nPrice = objSubMission.SkipPrice;

            SetData(nItemID, strName, strState, nPaymentType, nPrice);
        }

        private void SetData(int nItemID, string strName, string strState, int nPaymentType, int nPrice)
        {
            //1.아이템 판매하는 부분
            i_imgIcon.sprite = ResourceManager.Instance.GetIcon(nItemID);
            i_txtName.text = strName;
            i_txtState.text = strState;

            //2.구매하는 아이템 부분
            i_imgPaymentIcon.sprite = ResourceManager.Instance.GetIcon(nPaymentType);
            i_txtPrice.text = nPrice.ToString();
        }

        // OnClick 상품 구매하는 곳
        public void OnClick_Purchase()
        {
            Debug.LogWarning("SkipSubMissionProductItem::OnClick_Purchase()");
            //스킵하는 서브미션 구매 결과 값
            BUY_RESULT_TYPE eResult = MissionManager.Instance.SkipMission(m_objSubMission);
            // Only success and a lack of coins are handled, and any other result passes through
            // with no action.
            switch (eResult)
            {
                case BUY_RESULT_TYPE.SUCCESS:
                    Debug.LogWarning("Success to purchase");
                    break;

                case BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_COIN:
                    Debug.LogWarning("Not enough coins");
                    // The popup gets its currency and price from the mission. The Text_Description
                    // children are searched after opening, since GetComponentsInChildren skips
                    // inactive children.
                    PopupManager.Instance.i_objNotEnoughAsset.Open(
                        (ITEM_PREDEFINED_ID)m_objSubMission.eSkipType,
                        m_objSubMission.SkipPrice);
                    foreach (Text text in PopupManager.Instance.i_objNotEnoughAsset.GetComponentsInChildren<Text>())
                    {
                        if (text.name == "Text_Description")
                        {
                            text.text = "金币不足！";
                        }
                    }
                    break;
            }

            

        }
    }
}
