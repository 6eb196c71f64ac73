using UnityEngine;
using UnityEngine.UI;
using tangent.gamelib;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.popup
{
  /// <summary>
  /// 주간 이벤트
  /// </summary>
  public class WeeklyEvent : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
  {
    #region --- Member Variables ---
    /// <summary>
    /// 아이템 수 텍스트
    /// </summary>
    public Text i_txtItemCount;
    /// <summary>
    /// 남은 시간 텍스트
    /// </summary>
    public Text i_txtRemainTime;
    /// <summary>
    /// 레이즈 횟수 텍스트
    /// </summary>
    public Text i_txtRaiseCount;
    /// <summary>
    /// 보상 개수 텍스트
    /// </summary>
    public Text i_txtRewardCount;
    /// <summary>
    /// 체크 마크 객체
    /// </summary>
    public GameObject i_objCheckMark;

    /// <summary>
    /// 오픈 여부
    /// </summary>
    private bool m_bOpened;

    /// <summary>
    /// 남은 시간
    /// </summary>
    private System.TimeSpan m_tsRemainTime;

    #endregion // --- Member Variables ---

    /// <summary>
    /// 생성자 
    /// </summary>
    public WeeklyEvent()
    {
    }

    //=========================================================================
    // Public...
    //=========================================================================

    /// <summary>
    /// 초기화
    /// </summary>
    private void Awake()
    {
      // The week-number event is static, so it is subscribed here and removed in OnDestroy.
      WeeklyEventManager.Event_OnChangeWeeklyEventWeekNumber += OnChange_WeeklyEventWeekNumber;

      // The popup starts hidden unless Open is what activated it and so triggered this Awake.
      if (!m_bOpened)
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 소멸자
    /// </summary>
    private void OnDestroy()
    {
      WeeklyEventManager.Event_OnChangeWeeklyEventWeekNumber -= OnChange_WeeklyEventWeekNumber;
    }

    /// <summary>
    /// 주간 이벤트 주차 변경 알림을 받았을 때 이벤트 핸들러
    /// </summary>
    public void OnChange_WeeklyEventWeekNumber()
    {
      // Re-reading the data keeps the counts and the timer right when the week rolls over.
      Init();
    }

    public void Open()
    {
      Debug.Log("WeeklyEvent_Open============");
      m_bOpened = true;
      gameObject.SetActive(true);
      // Close pops this entry again, so every Open must be matched by a Close.
      BackButtonHandler.Instance.Push(this, false);
      Init();
    }

    /// <summary>
    /// 주간 이벤트 팝업 닫기
    /// </summary>
    private void Close()
    {
      m_bOpened = false;
      BackButtonHandler.Instance.Pop(this);
      gameObject.SetActive(false);
    }

    /// <summary>
    /// 닫기 버튼 클릭
    /// </summary>
    public void OnClick_Close()
    {
      Close();
    }


    //=========================================================================
    // Public...
    //=========================================================================

    /// <summary>
    /// 뒤로 가기 버튼을 눌렀을 때 이벤트 핸들러
    /// </summary>
    public void OnClick_BackButton()
    {
      Close();
    }

    //=========================================================================
    // Private...
    //=========================================================================

    /// <summary>
    /// 초기화
    /// </summary>
    private void Init()
    {
      int nObtainItemCount = WeeklyEventManager.Instance.ObtainItemCount;
      int nTargetItemCount = WeeklyEventManager.Instance.TargetItemCount;
      bool bIsDone = WeeklyEventManager.Instance.IsDone;
      int nRaiseCount = WeeklyEventManager.Instance.RaiseCount;

      i_txtItemCount.text   = string.Format("{0} / {1}", nObtainItemCount, nTargetItemCount);
      i_txtRaiseCount.text  = string.Format("Raise {0}", nRaiseCount.ToString());
      // The box count comes from the raise count, so the two texts always agree.
      i_txtRewardCount.text = string.Format("x{0}", WeeklyEventManager.Instance.GetRewardBoxCount(nRaiseCount));
      i_objCheckMark.SetActive(bIsDone);

      // The remaining time is reset here, and UpdateUI_RemainTime below replaces it with the real
      // value at once.
      m_tsRemainTime = System.TimeSpan.MaxValue;

      UpdateUI_RemainTime();
    }

    /// <summary>
    /// 업데이트
    /// </summary>
    private void Update()
    {
      // 활성화 상태일 때만 UI 갱신
      if (m_bOpened)
        UpdateUI_RemainTime();
    }

    /// <summary>
    /// 남은 시간 UI 갱신하기
    /// </summary>
    private void UpdateUI_RemainTime()
    {
      // CheckExpire runs before RemainTime is read, so an expired week is handled before the time
      // is shown.
      WeeklyEventManager.Instance.CheckExpire();
      System.TimeSpan tsRemainTime = WeeklyEventManager.Instance.RemainTime;
      // A negative time is clamped to zero so that the display never shows a negative countdown.
      if (tsRemainTime < System.TimeSpan.Zero)
        tsRemainTime = System.TimeSpan.Zero;

      // Once the event is done, the label counts down to the next event instead of the current
      // one.
      string strRemain = (WeeklyEventManager.Instance.IsDone ? "Next: " : "Time: ");
      m_tsRemainTime = tsRemainTime;

      // Whole days are used, so 1 day and 5 hours shows "1 days left", and anything under 24 hours
      // falls through to hh:mm:ss.
      long lRemainDays  = (long)tsRemainTime.TotalDays;
      string strTime    = string.Empty;
      if (lRemainDays > 0)
      {
        strTime = string.Format("{0} days left", lRemainDays);
      }
      else
      {
        // This is only reached when less than a day remains, so Hours alone is the whole remaining
        // hours; 3725 seconds shows as 01:02:05.
        strTime = string.Format("{0:00}:{1:00}:{2:00}", tsRemainTime.Hours, tsRemainTime.Minutes, tsRemainTime.Seconds);
      }

      i_txtRemainTime.text = strRemain + strTime;
    }
  } // end of class WeeklyEvent
} // end of namespace tangent.tomrun.ui.popup
