using UnityEngine;
using UnityEngine.UI;
using tangent.gamelib;
using tangent.tomrun.data;
using tangent.tomrun.item;

namespace tangent.tomrun.ui.popup
{
  /// <summary>
  /// 주간 랭킹 보상 알림 창
  /// </summary>
  public class WeeklyRankingReward : TopNotification
  {
    /// <summary>
    /// 랭크 텍스트
    /// </summary>
    public Text i_txtRank;
    /// <summary>
    /// 아이콘 이미지
    /// </summary>
    public Image i_imgIcon;
    /// <summary>
    /// 개수 텍스트
    /// </summary>
    public Text i_txtCount;

    /// <summary>
    /// 생성자
    /// </summary>
    public WeeklyRankingReward()
    {
    }

    /// <summary>
    /// 창 데이터 생성
    /// </summary>
    /// <param name="nRank">랭크</param>
    /// <param name="nRewardItemID">보상 아이템 ID</param>
    /// <param name="nRewardItemCount">보상 아이템 개수</param>
    /// <returns>창 데이터</returns>
    public TopNotificationData CreateTopNotificationData(int nRank, int nRewardItemID, int nRewardItemCount)
    {
      // The entry stores the values, and the shared popup is filled only when this banner plays.
      return new TopNotificationData_WeeklyRankingReward(this, nRank, nRewardItemID, nRewardItemCount);
    }

    /// <summary>
    /// 데이터 설정하기
    /// </summary>
    /// <param name="nRank">랭크</param>
    /// <param name="nRewardItemID">보상 아이템 ID</param>
    /// <param name="nRewardItemCount">보상 아이템 개수</param>
    public void SetData(int nRank, int nRewardItemID, int nRewardItemCount)
    {
      i_txtRank.text = nRank.ToString();
      // The item ID must exist in the item table when the banner plays, because the icon is looked
      // up at that point.
      i_imgIcon.sprite = ItemDataManager.Instance.GetById(nRewardItemID).IconSprite;
      i_txtCount.text = nRewardItemCount.ToString();
    }

    /// <summary>
    /// 탑 알림 창 데이터 - 주간 랭킹 보상
    /// </summary>
    private class TopNotificationData_WeeklyRankingReward : TopNotificationData
    {
      /// <summary>
      /// 알림 팝업
      /// </summary>
      private WeeklyRankingReward m_objNotificationPopup;

      /// <summary>
      /// 랭크
      /// </summary>
      private int m_nRank;
      /// <summary>
      /// 보상 아이템 ID
      /// </summary>
      private int m_nRewardItemID;
      /// <summary>
      /// 보상 아이템 개수
      /// </summary>
      private int m_nRewardItemCount;

      /// <summary>
      /// 생성자
      /// </summary>
      /// <param name="objNotificationPopup">알림 팝업</param>
      public TopNotificationData_WeeklyRankingReward(WeeklyRankingReward objNotificationPopup, int nRank, int nRewardItemID, int nRewardItemCount)
      {
        m_objNotificationPopup = objNotificationPopup;
        m_nRank = nRank;
        m_nRewardItemID = nRewardItemID;
        m_nRewardItemCount = nRewardItemCount;
      }

      /// <summary>
      /// 데이터 설정하기
      /// </summary>
      /// <returns>알림 팝업</returns>
      public override TopNotification SetData()
      {
        // The shared popup is overwritten right before display so that earlier entries are not
        // affected.
        m_objNotificationPopup.SetData(m_nRank, m_nRewardItemID, m_nRewardItemCount);
        return m_objNotificationPopup;
      }
    }
  } // end of class WeeklyRankingReward
} // end of namespace tangent.tomrun.ui.popup
