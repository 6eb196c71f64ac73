/*
 * Top notification for a completed sub-achievement that shows the achievement's display name and
 * its sub-achievement icon. The name and icon are read when the notification data is created, and
 * the popup's text and image are written later by the data object's SetData.
 */
using tangent.tomrun.data;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.popup
{
	public class CompleteSubAchievement : TopNotification
	{
		public Text i_txtName;
		public Image i_imgIcon;

		/// <summary>
		/// The achievement is read here, not at display time. Changes to it after this call do not
		/// alter the queued notification.
		/// </summary>
		public TopNotificationData CreateTopNotificationData(Achievement objAchievement, int nSubIndex)
		{
			string strName = objAchievement.DisplayString;
			Sprite sprIcon = objAchievement.GetSubAchievementIconSprite(nSubIndex);

			return new TopNotificationData_CompleteSubAchievement(this, strName, sprIcon);
		}

		public void SetData(string strName, Sprite sprIcon)
		{
			i_txtName.text = strName;
			i_imgIcon.sprite = sprIcon;
		}

		private class TopNotificationData_CompleteSubAchievement : TopNotificationData
		{
			private CompleteSubAchievement m_objNotificationPopup;
			private string m_strName;
			private Sprite m_sprIcon;

			public TopNotificationData_CompleteSubAchievement(CompleteSubAchievement objNotificationPopup, string strName, Sprite sprIcon)
			{
				m_objNotificationPopup = objNotificationPopup;
				m_strName = strName;
				m_sprIcon = sprIcon;
			}

			public override TopNotification SetData()
			{
				m_objNotificationPopup.SetData(m_strName, m_sprIcon);

				return m_objNotificationPopup;
			}
		}
	}
}
