using UnityEngine;
using UnityEngine.UI;
using tangent.gamelib;
using tangent.tomrun.data;
using tangent.gamelib.localization;

namespace tangent.tomrun.ui.popup
{
  /// <summary>
  /// 일일 임무 단어 알림
  /// </summary>
  public class DailyMissionWord : TopNotification
  {
    /// <summary>
    /// 그리드
    /// </summary>
    public GridLayoutGroup i_objGrid;
    /// <summary>
    /// 글자 텍스트
    /// </summary>
    public GameObject i_objLetterText;

    /// <summary>
    /// 획득 개수
    /// </summary>
    private int     m_nObtainCount;
    /// <summary>
    /// 문자열
    /// </summary>
    private string  m_strWord = string.Empty;

    /// <summary>
    /// 생성자
    /// </summary>
    public DailyMissionWord()
    {
    }

    /// <summary>
    /// 창 데이터 생성
    /// </summary>
    /// <returns>창 데이터</returns>
    public TopNotificationData CreateTopNotificationData()
    {
      // The word and count are read now, when the event fires, so a queued banner shows the state
      // at that moment rather than when it plays.
      string strDailyMissionWord = DailyMissionDataManager.Instance.CurrentMissionWord;
      int nObtainCount = DailyMissionDataManager.Instance.ObtainLetterCount;

      // Every queued entry for this banner refers to the same popup object; only the word and
      // count are stored per entry.
      return new TopNotificationData_ObtainOneLetter(this, strDailyMissionWord, nObtainCount);
    }

    /// <summary>
    /// 데이터 설정
    /// </summary>
    /// <param name="strDailyMissionWord">일일 임무 단어</param>
    /// <param name="nObtainCount">획득 개수</param>
    public void SetData(string strDailyMissionWord, int nObtainCount)
    {
      // Old letter cells are removed first so that a shorter new word leaves no leftover letters
      // from the previous one.
      GameObjectTool.RemoveAllChild(i_objGrid.transform);

      m_strWord       = strDailyMissionWord;
      m_nObtainCount  = nObtainCount;

      int nIndex = 0;
      foreach (char cWord in m_strWord)
      {
        string strWord = cWord.ToString();
        GameObject objLetter = GameObjectTool.CreateAndAttach(i_objLetterText, i_objGrid.transform, true);

        Text txtWord = objLetter.GetComponent<Text>();
        txtWord.text = strWord;
        // The first nObtainCount letters are drawn yellow and the rest white; for example, the
        // word "RUN" with a count of 2 shows R and U in yellow and N in white.
        txtWord.color = ((nIndex >= m_nObtainCount) ? Color.white : Color.yellow);
        nIndex++;
      }
    }

    /// <summary>
    /// 일일 임무 단어 획득
    /// </summary>
    /// <param name="strDailyMissionWord">일일 임무 단어</param>
    /// <param name="nObtainCount">획득 개수</param>
    public void ObtainOneLetter(string strDailyMissionWord, int nObtainCount)
    {
      // When the word changes, the grid is rebuilt; when it is the same word, only the newest
      // letter is recoloured.
      if (strDailyMissionWord != m_strWord)
      {
        SetData(strDailyMissionWord, nObtainCount);
      }
      else
      {
        m_nObtainCount    = nObtainCount;

        // This assumes the count went up by exactly one since the last call, so child nObtainCount
        // - 1 is the letter that was just gained; a count of 0 gives index -1.
        Text txtWord      = i_objGrid.transform.GetChild(m_nObtainCount - 1).GetComponent<Text>();
        txtWord.color     = Color.yellow;
      }
    }

    /// <summary>
    /// 탑 알림 창 데이터 - 글자 하나 획득
    /// </summary>
    private class TopNotificationData_ObtainOneLetter : TopNotificationData
    {
      /// <summary>
      /// 알림 팝업
      /// </summary>
      private DailyMissionWord m_objNotificationPopup;

      /// <summary>
      /// 일일 임무 단어
      /// </summary>
      private string m_strDailyMissionWord;
      /// <summary>
      /// 획득 개수
      /// </summary>
      private int m_nObtainCount;

      /// <summary>
      /// 생성자
      /// </summary>
      /// <param name="objNotificationPopup">알림 팝업</param>
      /// <param name="strDailyMissionWord">일일 임무 단어</param>
      /// <param name="nObtainCount">획득 개수</param>
      public TopNotificationData_ObtainOneLetter(DailyMissionWord objNotificationPopup, string strDailyMissionWord, int nObtainCount)
      {
        m_objNotificationPopup  = objNotificationPopup;
        m_strDailyMissionWord   = strDailyMissionWord;
        m_nObtainCount          = nObtainCount;
      }

      /// <summary>
      /// 데이터 설정하기
      /// </summary>
      /// <returns>알림 팝업</returns>
      public override TopNotification SetData()
      {
        // This runs when the entry is dequeued, not when it is created, so the shared popup shows
        // this entry's values only while it plays.
        m_objNotificationPopup.ObtainOneLetter(m_strDailyMissionWord, m_nObtainCount);
        return m_objNotificationPopup;
      }
    }
  } // end of class DailyMissionWord

} // end of namespace tangent.tomrun.ui.popup
