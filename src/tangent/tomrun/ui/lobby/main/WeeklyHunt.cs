/*
 * Shows weekly event progress as obtained over target item counts. It subscribes to three static
 * WeeklyEventManager events in Awake and removes the same handler in OnDestroy, since static
 * events would otherwise keep calling a destroyed component.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.lobby.main
{
	public class WeeklyHunt : MonoBehaviour
	{
	    public Text 					i_txtCount;
		
		void Awake ()
		{
			WeeklyEventManager.Event_OnChangeWeeklyEventWeekNumber += OnChangeWeeklyHuntItem;
			WeeklyEventManager.Event_OnObtainWeeklyEventItem += OnChangeWeeklyHuntItem;
			WeeklyEventManager.Event_OnRaiseWeeklyEvent += OnChangeWeeklyHuntItem;
		}
		
		void OnDestroy ()
		{
			WeeklyEventManager.Event_OnChangeWeeklyEventWeekNumber -= OnChangeWeeklyHuntItem;
			WeeklyEventManager.Event_OnObtainWeeklyEventItem -= OnChangeWeeklyHuntItem;
			WeeklyEventManager.Event_OnRaiseWeeklyEvent -= OnChangeWeeklyHuntItem;
		}

		void Start ()
		{
			UpdateUI();
		}
		
		public void OnChangeWeeklyHuntItem ()
		{
			UpdateUI();
		}
		
		void UpdateUI ()
		{
			int iObtainItem = WeeklyEventManager.Instance.ObtainItemCount;
			int iTargetItem = WeeklyEventManager.Instance.TargetItemCount;
			
			// With 3 items obtained of a target of 10 the text reads "3/10".
			string strItemCount = string.Format("{0}/{1}", iObtainItem, iTargetItem);
			
			i_txtCount.text = strItemCount;
		}
	}
}
