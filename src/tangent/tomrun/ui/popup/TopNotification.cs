using UnityEngine;

namespace tangent.tomrun.ui.popup
{
  /// <summary>
  /// 탑 알림 창
  /// 일일 임무 단어 알림 등에 씁니다
  /// </summary>
  public class TopNotification : MonoBehaviour
  {
    /// <summary>
    /// 보여질 위치 Rect Transform Y 값
    /// </summary>
    public float i_fTop_Y;
    /// <summary>
    /// 가려질 위치 Rect Transform Y 값
    /// </summary>
    public float i_fBottom_Y;
    /// <summary>
    /// 움직이는 시간
    /// </summary>
    public float i_fMoveTime;
    /// <summary>
    /// 보여지고 기다리는 시간
    /// </summary>
    public float i_fWaitTime;
  } // end of class TopNotification

} // end of namespace tangent.tomrun.ui.popup
