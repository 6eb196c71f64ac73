using UnityEngine;
using UnityEngine.UI;
using tangent.gamelib;
using tangent.tomrun.data;
using tangent.tomrun.item;

namespace tangent.tomrun.ui.popup
{
  /// <summary>
  /// Banner showing an item icon and an amount; all queued reward entries share this one instance.
  /// </summary>
  public class ReceiveReward : TopNotification
  {
    /// <summary>
    /// 아이콘 이미지
    /// </summary>
    public Image    i_imgIcon;
    /// <summary>
    /// 개수 텍스트
    /// </summary>
    public Text     i_txtCount;

    /// <summary>
    /// 생성자
    /// </summary>
    public ReceiveReward()
    {
    }

    /// <summary>
    /// 창 데이터 생성
    /// </summary>
    /// <param name="eItemID">아이템 ID</param>
    /// <param name="nCount">개수</param>
    /// <returns>창 데이터</returns>
    public TopNotificationData CreateTopNotificationData(ITEM_PREDEFINED_ID eItemID, int nCount)
    {
      return new TopNotificationData_ReceiveReward(this, eItemID, nCount);
    }

    /// <summary>
    /// 데이터 설정
    /// </summary>
    /// <param name="eItemID">아이템 ID</param>
    /// <param name="nCount">개수</param>
    public void SetData(ITEM_PREDEFINED_ID eItemID, int nCount)
    {
      // The icon is looked up when the banner plays, so the item table must hold eItemID by then
      // or the lookup result has no sprite to give.
      i_imgIcon.sprite = ItemDataManager.Instance.GetById(eItemID).IconSprite;
      i_txtCount.text = nCount.ToString();
    }

    /// <summary>
    /// 탑 알림 창 데이터 - 보상 획득
    /// </summary>
    private class TopNotificationData_ReceiveReward : TopNotificationData
    {
      /// <summary>
      /// 알림 팝업
      /// </summary>
      private ReceiveReward m_objNotificationPopup;

      /// <summary>
      /// 아이템 ID
      /// </summary>
      private ITEM_PREDEFINED_ID m_eItemID;
      /// <summary>
      /// 개수
      /// </summary>
      private int m_nCount;

      /// <summary>
      /// 생성자
      /// </summary>
      /// <param name="objNotificationPopup">알림 팝업</param>
      public TopNotificationData_ReceiveReward(ReceiveReward objNotificationPopup, ITEM_PREDEFINED_ID eItemID, int nCount)
      {
        m_objNotificationPopup = objNotificationPopup;
        m_eItemID = eItemID;
        m_nCount = nCount;
      }

      /// <summary>
      /// 데이터 설정하기
      /// </summary>
      /// <returns>알림 팝업</returns>
      public override TopNotification SetData()
      {
        // The shared popup is overwritten with this entry's item and count right before it is
        // displayed.
        m_objNotificationPopup.SetData(m_eItemID, m_nCount);
        return m_objNotificationPopup;
      }
    }
  } // end of class ReceiveReward
} // end of namespace tangent.tomrun.ui.popup
