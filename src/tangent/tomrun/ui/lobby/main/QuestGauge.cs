/*
 * Fills a gauge image with the share of missions in the current mission set that are complete. The
 * fill is recomputed on Start and on every OnEnable, so reopening the panel shows the current
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.item;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.lobby.main
{
	public class QuestGauge : MonoBehaviour
	{
	    public Image 					i_imgGaugeBar;
		
		void Awake ()
		{
		}

		void OnDestroy ()
		{
		}

		void Start ()
		{
			UpdateUI();
		}
		
		void OnEnable ()
		{
			UpdateUI();
		}
		
		public void OnChange (Item objItem, long lCountDelta)
		{
			UpdateUI();
		}
		
		void UpdateUI ()
		{
			MissionSet missionSet = MissionManager.Instance.CurrentMissionSet;
			Mission[] arrMission = missionSet.MissionList;
			
			int iCount = 0;
			for (int i = 0; i < arrMission.Length; ++i)
			{
				Mission mission = arrMission[i];
				if (mission.IsComplete)
				{
					iCount ++;
				}
			}
			
			// The cast to float avoids integer division; 3 of 5 missions complete give a fill of
			// 0.6.
			i_imgGaugeBar.fillAmount = (float)iCount / arrMission.Length;
		}
	}
}
