using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using tangent.gamelib;
using tangent.gamelib.localization;
using tangent.tomrun.data;
using tangent.tomrun.item;

namespace tangent.tomrun.ui.popup
{
  /// <summary>
  /// 탑 알림 창 매니저
  /// </summary>
  public class TopNotificationManager : MonoBehaviour
  {
    /// <summary>
    /// 메시지 박스
    /// </summary>
    public MessageBox           i_objMessageBox;
    /// <summary>
    /// 일일 임무 단어
    /// </summary>
    public DailyMissionWord         i_objDailyMissionWord;
    /// <summary>
    /// 일일 임무 완료 알림
    /// </summary>
    public CompleteDailyMission     i_objCompleteDailyMission;
    /// <summary>
    /// 서브 임무 완료 알림
    /// </summary>
    public CompleteSubMission       i_objCompleteSubMission;
    /// <summary>
    /// Mission-set banner; it is queued from OnCompleteMissionSet.
    /// </summary>
    public CompleteMissionSet       i_objCompleteMissionSet;
    /// <summary>
    /// Sub-achievement banner; it is queued from OnCompleteSubAchievement.
    /// </summary>
    public CompleteSubAchievement   i_objCompleteSubAchievement;
    /// <summary>
    /// 주간 이벤트 완료 알림
    /// </summary>
    public CompleteWeeklyEvent      i_objCompleteWeeklyEvent;
    /// <summary>
    /// 보상 획득 알림
    /// </summary>
    public ReceiveReward        i_objReceiveReward;
    /// <summary>
    /// 주간 랭킹 보상 알림
    /// </summary>
    public WeeklyRankingReward    i_objWeeklyRankingReward;

    /// <summary>
    /// 전역 식별자
    /// </summary>
    public static TopNotificationManager Instance;

    /// <summary>
    /// 탑 알림 데이터 큐
    /// </summary>
    private Queue<TopNotificationData> m_queueTopNotification;
    /// <summary>
    /// 현재 진행 중인 알림
    /// </summary>
    private TopNotification m_objCurrentTopNotification;

    /// <summary>
    /// 현재 진행 여부
    /// </summary>
    private bool m_bPlaying;

    //=========================================================================
    // Unity Events...
    //=========================================================================
    /// <summary>
    /// 초기화
    /// </summary>
    private void Awake()
    {
      // The last manager to wake becomes the global instance.
      Instance = this;

      // The queue must exist before any handler below can fire and enqueue an entry.
      m_queueTopNotification = new Queue<TopNotificationData>();

      // 이벤트 등록
      DailyMissionDataManager.OnObtainOneLetter      += OnObtainOneLetter;
      // The daily mission events are static, while the others below are accessed through each
      // manager's Instance, so those managers must already exist during this Awake.
      DailyMissionDataManager.OnCompleteDailyMission += OnCompleteDailyMission;
      MissionManager.Instance.OnMissionComplete += OnCompleteSubMission;
      MissionManager.Instance.OnMissionSetComplete += OnCompleteMissionSet;
      AchievementManager.Instance.OnSubAchievementComplete  += OnCompleteSubAchievement;
      WeeklyEventManager.Instance.OnWeeklyEventComplete += OnCompleteWeeklyEvent;
    }

    /// <summary>
    /// 소멸자
    /// </summary>
    private void OnDestroy()
    {
      // 이벤트 등록 해제
      DailyMissionDataManager.OnObtainOneLetter      -= OnObtainOneLetter;
      // Handlers are removed on destroy so the managers do not keep calling a destroyed component.
      DailyMissionDataManager.OnCompleteDailyMission -= OnCompleteDailyMission;
      MissionManager.Instance.OnMissionComplete -= OnCompleteSubMission;
      MissionManager.Instance.OnMissionSetComplete -= OnCompleteMissionSet;
      AchievementManager.Instance.OnSubAchievementComplete  -= OnCompleteSubAchievement;
      WeeklyEventManager.Instance.OnWeeklyEventComplete -= OnCompleteWeeklyEvent;
    }

    //=========================================================================
    // Public...
    //=========================================================================

#region --- Message Box ---

    /// <summary>
    /// 메시지 박스 보여주기
    /// </summary>
    /// <param name="strMessage">메시지</param>
    public void ShowMessageBox(string strMessage)
    {
      // Every banner goes through the queue; PlayNext starts it at once only when nothing is
      // playing.
      m_queueTopNotification.Enqueue(i_objMessageBox.CreateTopNotificationData(strMessage));
      PlayNext();
    }

    /// <summary>
    /// 페이스북 로그인 결과 이벤트 핸들러
    /// </summary>
    /// <param name="bSuccess">성공 여부</param>
    private void OnResult_FacebookLogin(bool bSuccess)
    {
      // This shows the failure phrase whatever bSuccess holds.
      string strMessage = LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_MESSAGE_FAIL_LOGIN_FACEBOOK").Text;
      ShowMessageBox(strMessage);
    }

    /// <summary>
    /// 페이스북 로그아웃 완료
    /// </summary>
    private void OnComplete_FacebookLogout()
    {
      string strMessage = LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_MESSAGE_SUCCESS_LOGOUT_FACEBOOK").Text;
      ShowMessageBox(strMessage);
    }

#endregion // --- Message Box ---

#region --- Daily Mission ---

    /// <summary>
    /// 글자 하나 획득 시 이벤트 핸들러
    /// </summary>
    public void OnObtainOneLetter()
    {
      // The entry takes the word state as it is now, so a burst of letters queues one banner per
      // letter.
      m_queueTopNotification.Enqueue(i_objDailyMissionWord.CreateTopNotificationData());
      PlayNext();
    }

    /// <summary>
    /// 데일리 임무 완료 시 이벤트 핸들러
    /// </summary>
    /// <param name="objRewardData">보상 데이터</param>
    public void OnCompleteDailyMission(DailyMissionRewardData objRewardData)
    {
      m_queueTopNotification.Enqueue(i_objCompleteDailyMission.CreateTopNotificationData(objRewardData));
      PlayNext();
    }

     /// <summary>
    /// 서브 임무 완료 시 이벤트 핸들러
    /// </summary>
    /// <param name="objMissionSet">임무 세트</param>
    /// <param name="objSubMission">서브 임무</param>
    public void OnCompleteSubMission(MissionSet objMissionSet, Mission objSubMission)
    {
      // Only the sub-mission's display string is passed on; the mission set is not used here.
      m_queueTopNotification.Enqueue(i_objCompleteSubMission.CreateTopNotificationData(objSubMission.DisplayString));
      PlayNext();
    }

    /// <summary>
    /// Reward result and key counts are captured now from the completed set.
    /// </summary>
    public void OnCompleteMissionSet(MissionSet objMissionSet)
    {
      m_queueTopNotification.Enqueue(i_objCompleteMissionSet.CreateTopNotificationData(objMissionSet.RewardResultCount, objMissionSet.RewardKeyCount));
      PlayNext();
    }
    /// <summary>
    /// nSubIndex is passed through to the popup together with the achievement.
    /// </summary>
    public void OnCompleteSubAchievement(Achievement objAchievement, int nSubIndex)
    {
      m_queueTopNotification.Enqueue(i_objCompleteSubAchievement.CreateTopNotificationData(objAchievement, nSubIndex));
      PlayNext();
    }

#endregion // --- Daily Mission ---

#region --- Weekly Event ---

    /// <summary>
    /// 주간 이벤트 완료 이벤트 핸들러
    /// </summary>
    public void OnCompleteWeeklyEvent()
    {
      m_queueTopNotification.Enqueue(i_objCompleteWeeklyEvent.CreateTopNotificationData());
      PlayNext();
    }

#endregion // --- Weekly Event ---

    /// <summary>
    /// 보상 획득 이벤트 핸들러
    /// </summary>
    /// <param name="eItemID">아이템 ID</param>
    /// <param name="nCount">개수</param>
    public void ShowReceivedReward(ITEM_PREDEFINED_ID eItemID, int nCount)
    {
      m_queueTopNotification.Enqueue(i_objReceiveReward.CreateTopNotificationData(eItemID, nCount));
      PlayNext();
    }

    /// <summary>
    /// 주간 랭킹 보상
    /// </summary>
    /// <param name="nRank">랭크</param>
    /// <param name="nRewardItemID">보상 아이템 ID</param>
    /// <param name="nRewardItemCount">보상 아이템 개수</param>
    public void ShowWeeklyRankingReward(int nRank, int nRewardItemID, int nRewardItemCount)
    {
      // The item ID is kept as an int and resolved only when the banner plays.
      m_queueTopNotification.Enqueue(i_objWeeklyRankingReward.CreateTopNotificationData(nRank, nRewardItemID, nRewardItemCount));
      PlayNext();
    }

    //=========================================================================
    // Private...
    //=========================================================================

    /// <summary>
    /// 다음 진행
    /// </summary>
    private void PlayNext()
    {
      // While a banner is playing, new entries stay in the queue; Play_TopNotification takes the
      // next one when it finishes.
      if (!m_bPlaying)
      {
        // The queue is never empty here: callers enqueue first, and the coroutine checks Count
        // before calling.
        TopNotificationData objTopNotificationData = m_queueTopNotification.Dequeue();

        // SetData fills the shared popup and returns it, and the motion steps below read its
        // timing and positions.
        m_objCurrentTopNotification = objTopNotificationData.SetData();
        // The popup is activated before the coroutine starts; it is never deactivated here, it
        // only slides back to i_fTop_Y.
        m_objCurrentTopNotification.gameObject.SetActive(true);

        StartCoroutine(Play_TopNotification());
      }
    }

    /// <summary>
    /// 탑 알림 창 진행하기
    /// </summary>
    /// <returns>없음</returns>
    private IEnumerator Play_TopNotification()
    {
      // The flag is set only once the coroutine is running; because StartCoroutine runs it up to
      // its first yield at once, it is already set when PlayNext returns.
      m_bPlaying = true;

      yield return StartCoroutine(Play_MoveDown());
      yield return StartCoroutine(Play_StopAndWait());
      yield return StartCoroutine(Play_MoveUp());
      // The second wait keeps a gap after the slide up before the next banner comes down.
      yield return StartCoroutine(Play_StopAndWait());

      // The flag is cleared before PlayNext so the next entry is allowed to start.
      m_bPlaying = false;

      if (m_queueTopNotification.Count > 0)
        PlayNext();
    }

    /// <summary>
    /// 살짝 내려오는 모션
    /// </summary>
    /// <returns>없음</returns>
    private IEnumerator Play_MoveDown()
    {
      RectTransform rtsTopNotification      = m_objCurrentTopNotification.GetComponent<RectTransform>();
      // The position is snapped to the hidden start first, so each banner slides in from the same
      // place even if the last one ended elsewhere.
      rtsTopNotification.anchoredPosition   = new Vector2(rtsTopNotification.anchoredPosition.x, m_objCurrentTopNotification.i_fTop_Y);
      Vector2 v2Pos                         = new Vector2(rtsTopNotification.anchoredPosition.x, m_objCurrentTopNotification.i_fBottom_Y);
      yield return StartCoroutine(TweenTool.UIPositionTween(rtsTopNotification, v2Pos, m_objCurrentTopNotification.i_fMoveTime));
    }

    /// <summary>
    /// 잠시 정지하여 기다리기
    /// </summary>
    /// <returns>없음</returns>
    private IEnumerator Play_StopAndWait()
    {
      // The wait length comes from whichever popup is playing, so each banner type can stay on
      // screen for a different time.
      yield return StartCoroutine(YieldTool.WaitForSecond(m_objCurrentTopNotification.i_fWaitTime));
    }

    /// <summary>
    /// 올라가는 모션
    /// </summary>
    /// <returns>없음</returns>
    private IEnumerator Play_MoveUp()
    {
      RectTransform rtsTopNotification  = m_objCurrentTopNotification.GetComponent<RectTransform>();
      // Only Y is tweened; X stays where the popup already is.
      Vector2 v2Pos                     = new Vector2(rtsTopNotification.anchoredPosition.x, m_objCurrentTopNotification.i_fTop_Y);
      yield return StartCoroutine(TweenTool.UIPositionTween(rtsTopNotification, v2Pos, m_objCurrentTopNotification.i_fMoveTime));
    }

  } // end of class TopNotificationManager

} // end of namespace tangent.tomrun.ui.popup
