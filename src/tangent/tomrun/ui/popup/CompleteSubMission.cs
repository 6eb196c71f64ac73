/*
 * Top notification that shows one sub-mission string. The private data object holds the string and
 * writes it into the popup's text when SetData is called, then returns the popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.popup
{
	public class CompleteSubMission : TopNotification
	{
		public Text i_txtSubMission;

		public TopNotificationData CreateTopNotificationData(string strSubMission)
		{
			return new TopNotificationData_CompleteSubMission(this, strSubMission);
		}

		public void SetData(string strSubMission)
		{
			i_txtSubMission.text = strSubMission;
		}

		private class TopNotificationData_CompleteSubMission : TopNotificationData
		{
			private CompleteSubMission m_objNotificationPopup;
			private string m_strSubMission;

			public TopNotificationData_CompleteSubMission(CompleteSubMission objNotificationPopup, string strSubMission)
			{
				m_objNotificationPopup = objNotificationPopup;
				m_strSubMission = strSubMission;
			}

			public override TopNotification SetData()
			{
				m_objNotificationPopup.SetData(m_strSubMission);
				return m_objNotificationPopup;
			}
		}
	}
}
