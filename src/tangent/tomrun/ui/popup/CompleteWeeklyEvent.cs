/*
 * Top notification for a completed weekly event that shows the WEEKLY_EVENT_ITEM icon. The icon is
 * looked up when the data object is created, and it is applied to the popup's image when that
 * object's SetData runs.
 */
using tangent.tomrun.data;
using tangent.tomrun.item;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.popup
{
	public class CompleteWeeklyEvent : TopNotification
	{
		public Image i_imgIcon;

		public TopNotificationData CreateTopNotificationData()
		{
			// The icon always comes from the fixed WEEKLY_EVENT_ITEM entry in ItemDataManager,
			// whatever event was completed.
			Sprite sprIcon = ItemDataManager.Instance.GetById(ITEM_PREDEFINED_ID.WEEKLY_EVENT_ITEM).IconSprite;
			return new TopNotificationData_CompleteWeeklyEvent(this, sprIcon);
		}

		public void SetData(Sprite sprIcon)
		{
			i_imgIcon.sprite = sprIcon;
		}

		private class TopNotificationData_CompleteWeeklyEvent : TopNotificationData
		{
			private CompleteWeeklyEvent m_objNotificationPopup;
			private Sprite m_sprIcon;

			public TopNotificationData_CompleteWeeklyEvent(CompleteWeeklyEvent objNotificationPopup, Sprite sprIcon)
			{
				m_objNotificationPopup = objNotificationPopup;
				m_sprIcon = sprIcon;
			}

			public override TopNotification SetData()
			{
				m_objNotificationPopup.SetData(m_sprIcon);

				return m_objNotificationPopup;
			}
		}
	}
}
