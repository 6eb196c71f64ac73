using UnityEngine;

namespace tangent.tomrun.ui.popup
{
  /// <summary>
  /// Queued description of one banner; each subclass stores its values and applies them to its
  /// popup when played.
  /// </summary>
  public class TopNotificationData
  {
    /// <summary>
    /// 생성자
    /// </summary>
    public TopNotificationData()
    {
    }

    /// <summary>
    /// 데이터 설정
    /// </summary>
    /// <returns>설정에 사용된 알림 팝업</returns>
    public virtual TopNotification SetData()
    {
      // The base entry fills in no popup, and PlayNext would fail on the null it returns, so only
      // subclasses should be queued.
      return null;
    }
  } // end of class TopNotificationData
} // end of namespace tangent.tomrun.ui.popup
