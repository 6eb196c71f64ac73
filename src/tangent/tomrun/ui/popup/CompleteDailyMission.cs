/*
 * Top notification that shows a daily-mission reward's item icon and count.
 * CreateTopNotificationData captures this popup and the reward in a private data object. That
 * object's SetData fills the popup from the reward and returns it for display.
 */
using tangent.tomrun.data;
using tangent.tomrun.item;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.popup 
{
	public class CompleteDailyMission : TopNotification
	{
		public Image i_imgIcon;
		public Text i_txtCount;

		public TopNotificationData CreateTopNotificationData(DailyMissionRewardData objRewardData)
		{
			return new TopNotificationData_CompleteDailyMission(this, objRewardData);
		}

		public void SetData(DailyMissionRewardData objRewardData)
		{
			// RewardItemID is a string that must exactly name an ITEM_PREDEFINED_ID member.
			// Enum.Parse throws ArgumentException otherwise, so the icon and count are not set.
			ITEM_PREDEFINED_ID id = (ITEM_PREDEFINED_ID)System.Enum.Parse(typeof(ITEM_PREDEFINED_ID), objRewardData.RewardItemID);
			i_imgIcon.sprite = ItemDataManager.Instance.GetById(id).IconSprite;
			i_txtCount.text = objRewardData.RewardItemCount.ToString();
		}

		private class TopNotificationData_CompleteDailyMission : TopNotificationData
		{
			private CompleteDailyMission m_objNotificationPopup;
			private DailyMissionRewardData m_objRewardData;

			public TopNotificationData_CompleteDailyMission(CompleteDailyMission objNotificationPopup, DailyMissionRewardData objRewardData)
			{
				m_objNotificationPopup = objNotificationPopup;
				m_objRewardData = objRewardData;
			}

			public override TopNotification SetData()
			{
				m_objNotificationPopup.SetData(m_objRewardData);

				return m_objNotificationPopup;
			}
		}
	}
}
