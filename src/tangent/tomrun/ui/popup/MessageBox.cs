using UnityEngine;
using UnityEngine.UI;
using tangent.gamelib;

namespace tangent.tomrun.ui.popup
{
  /// <summary>
  /// 메시지 박스
  /// </summary>
  public class MessageBox : TopNotification
  {
    /// <summary>
    /// 메시지 텍스트
    /// </summary>
    public Text   i_txtMessage;

    /// <summary>
    /// 생성자
    /// </summary>
    public MessageBox()
    {
    }

    /// <summary>
    /// 창 데이터 생성
    /// </summary>
    /// <param name="strMessage">메시지</param>
    /// <returns>창 데이터</returns>
    public TopNotificationData CreateTopNotificationData(string strMessage)
    {
      // The message is captured now, and the shared box is only filled in when this entry reaches
      // the front of the queue.
      return new TopNotificationData_MessageBox(this, strMessage);
    }

    /// <summary>
    /// 데이터 설정하기
    /// </summary>
    /// <param name="strMessage">메시지</param>
    public void SetData(string strMessage)
    {
      i_txtMessage.text = strMessage;
    }

    /// <summary>
    /// 탑 알림 창 데이터 - 메시지 박스
    /// </summary>
    private class TopNotificationData_MessageBox : TopNotificationData
    {
      /// <summary>
      /// 알림 팝업
      /// </summary>
      private MessageBox   m_objNotificationPopup;
      /// <summary>
      /// 메시지
      /// </summary>
      private string      m_strMessage;

      /// <summary>
      /// 생성자
      /// </summary>
      /// <param name="objNotificationPopup">알림 팝업</param>
      /// <param name="strMessage">메시지</param>
      public TopNotificationData_MessageBox(MessageBox objNotificationPopup, string strMessage)
      {
        m_objNotificationPopup  = objNotificationPopup;
        // A null message is stored as it is and is only assigned to the text when the entry plays.
        m_strMessage            = strMessage;
      }

      /// <summary>
      /// 데이터 설정하기
      /// </summary>
      /// <returns>알림 팝업</returns>
      public override TopNotification SetData()
      {
        // The box is filled in just before it is shown, because earlier queued entries may still
        // be using the same box.
        m_objNotificationPopup.SetData(m_strMessage);
        return m_objNotificationPopup;
      }
    }
  } // end of class MessageBox

} // end of namespace tangent.tomrun.ui.popup
