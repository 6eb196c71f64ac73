/*
 * Top notification for a finished mission set that shows a multiplier and a key count. The private
 * data object stores both numbers and writes them into the popup when SetData is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.popup
{
	public class CompleteMissionSet : TopNotification
	{
		public Text i_txtMultiplier;
		public Text i_txtKey;

		public TopNotificationData CreateTopNotificationData(long lMultiplier, long lKey)
		{
			return new TopNotificationData_CompleteMissionSet(this, lMultiplier, lKey);
		}

		public void SetData(long lMultiplier, long lKey)
		{
			// Both values are prefixed with "x". For example, a multiplier of 3 and a key count of
			// 2 display as "x3" and "x2".
			i_txtMultiplier.text = string.Format("x{0}", lMultiplier.ToString());
			i_txtKey.text = string.Format("x{0}", lKey.ToString());
		}

		private class TopNotificationData_CompleteMissionSet : TopNotificationData
		{
			private CompleteMissionSet m_objNotificationPopup;
			private long m_lMultiplier;
			private long m_lKey;

			public TopNotificationData_CompleteMissionSet(CompleteMissionSet objNotificationPopup, long lMultiplier, long lKey)
			{
				m_objNotificationPopup = objNotificationPopup;
				m_lMultiplier = lMultiplier;
				m_lKey = lKey;
			}

			public override TopNotification SetData()
			{
				m_objNotificationPopup.SetData(m_lMultiplier, m_lKey);

				return m_objNotificationPopup;
			}
		}
	}
}
