/*
 * Refreshes every child DailyRewardItem from DailyMissionDataManager. It does this when the list
 * is enabled and whenever the manager raises OnChangeDailyMission, unsubscribing from that static
 * event on destroy.
 */
using UnityEngine;
using tangent.tomrun.data;
using System.Collections.Generic;
using UnityEngine.UI;
using tangent.gamelib;

namespace tangent.tomrun.ui.lobby.mission
{
	public class DailyRewardList : MonoBehaviour {


		private void Awake() {
			DailyMissionDataManager.OnChangeDailyMission += OnChangeDailyMission;
		}
		private void OnDestroy() {
			DailyMissionDataManager.OnChangeDailyMission -= OnChangeDailyMission;
		}
		
		private void OnEnable() {
			SetData();
		}
		
		public void OnChangeDailyMission() {
			SetData();
		}
		
		private void SetData() {
			int nItemCount = transform.childCount;
			List<DailyMissionRewardData> rewardArray = DailyMissionDataManager.Instance.DailyRewardArray;

			int nDayCount = DailyMissionDataManager.Instance.DayCount;
			// When today's mission is already done, today counts as a success too. For example,
			// DayCount 3 not yet done gives 2, so days 1 and 2 are checked; once done it gives 3.
			int nSuccessIndex = DailyMissionDataManager.Instance.CurrentMissionSuccess == true ? nDayCount : nDayCount-1;
			
			for( int i = 0 ; i < nItemCount ; i++ ) {
				LayoutElement objLayoutElement = transform.GetChild( i ).GetComponent<LayoutElement>();
				// Skipped children still use up an index, so a child's day number and reward entry
				// both come from its position among all children.
				if( objLayoutElement != null && objLayoutElement.ignoreLayout == true )
					continue;
					
				
				DailyRewardItem objRewardItem = transform.GetChild( i ).GetComponent<DailyRewardItem>();
				// rewardArray needs an entry for every index reached, or the indexer throws.
				objRewardItem.SetData( i + 1, rewardArray[ i ], nDayCount, ( i + 1 <= nSuccessIndex ) );
			}
			
		}
	}
	
}
