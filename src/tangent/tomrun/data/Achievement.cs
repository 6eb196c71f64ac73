/*
 * Runtime state of one achievement made of ordered sub-achievement tiers. Progress events go to
 * the in-progress tiers, and completions are counted and reported to AchievementManager and Game
 * Center. Rewards go into the Inventory one tier at a time. The object keeps a cached save string
 * built by AchievementSerializer and refreshed after each change, and AchievementManager.Save
 * joins these strings for all achievements. The progress and reset methods only report whether
 * anything changed, leaving saving to the caller, while ProvideReward saves on its own.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using tangent.gamelib.localization;
using tangent.gamelib.usertask;
using tangent.gamelib.util;
using tangent.tomrun.item;
using tangent.tomrun.ui.sprite;

namespace tangent.tomrun.data
{
	// ===================================================================================================================================
	using EVENT_TYPE = USERTASK_EVENT_TYPE;
	using RESET_EVENT_TYPE = USERTASK_RESET_EVENT_TYPE;
	public class Achievement
	{
		// ===================================================================================================================================
		private readonly int m_index;
		private readonly SubAchievement[] m_subAchievementList;

		private readonly int m_eventTypeID;
		private readonly int m_rewardItemID;

		private readonly HashSet< int > m_eventTargetItemIDList;
		private readonly UserTask.PROGRESS_TYPE m_progressType;

		private readonly int m_resetEventTypeIDList;
		
		// ===================================================================================================================================
		private int m_subAchievementCompleteCount;
		/// <summary>
		/// Number of tiers already paid; tiers are paid strictly in index order, so this is also
		/// the index of the next tier to pay.
		/// </summary>
		private int m_subAchievementRewardProvidedCount;

		private string m_displayString;
		private string m_SubAchievementDisplayStringTemplate;

		/// <summary>
		/// Cached record such as ";2,1,-1,40,0", meaning index 2, one reward paid, and three tiers
		/// with values -1, 40 and 0. The serializer joins these strings directly, so it must be
		/// rebuilt after every state change.
		/// </summary>
		private string m_saveStr;
		
		// ===================================================================================================================================
		internal Achievement(int _index, SubAchievement[] _subAchievemnetList, int _eventTypeID, int _rewardItemID, HashSet<int> _eventTargetItemIDList, UserTask.PROGRESS_TYPE _progressType, int _resetEventTypeIDList)
		{
			m_index = _index;
			m_subAchievementList = _subAchievemnetList;
			m_eventTypeID = _eventTypeID;
			m_rewardItemID = _rewardItemID;
			m_eventTargetItemIDList = _eventTargetItemIDList;
			m_progressType = _progressType;
			m_resetEventTypeIDList = _resetEventTypeIDList;
		}

		// ================================================================================
		public int Index { get { return m_index; } }
		public int EventTypeID { get { return m_eventTypeID; } }
		public int ResetEventTypeIDList { get { return m_resetEventTypeIDList; } }
		public int RewardItemID { get { return m_rewardItemID; } }
		public int SubAchievementCount { get { return m_subAchievementList.Length; } }
		/// <summary>
		/// Depends on the complete counter matching the tier states; ApplySavedData recounts it
		/// after loading.
		/// </summary>
		public bool IsAllSubAchievementComplete { get { return SubAchievementCount == m_subAchievementCompleteCount; } }
		public bool IsAllSubAchievementRewardProvided { get { return SubAchievementCount == m_subAchievementRewardProvidedCount; } }
		public int SubAchievementCompleteCount { get { return m_subAchievementCompleteCount; } }
		public int SubAchievementRewardProvidedCount { get { return m_subAchievementRewardProvidedCount; } }
		public string DisplayString { get { return m_displayString; } internal set { m_displayString = value; } }

		// ================================================================================
		internal int eventTypeID { get { return m_eventTypeID; } }

		internal string SubAchievementDisplayStringTemplate { set { m_SubAchievementDisplayStringTemplate = value; } }
		internal SubAchievement[] SubAchievementList { get { return m_subAchievementList; } }
		internal string SaveStr { get { return m_saveStr; } }

		// ================================================================================
		public SubAchievement GetSubAchievement( int _index ) { return m_subAchievementList[ _index ]; }
		public string GetSubAchievementDisplayString( int _subIndex )
		{
			if( m_eventTypeID != (int)EVENT_TYPE.USE_ITEM_CONSECUTIVE_MILLISECOND )
				return string.Format(m_SubAchievementDisplayStringTemplate, m_subAchievementList[ _subIndex ].CompleteCount );
			
			// For the millisecond event the tier target is shown divided by 1000 with integer
			// division, so 60000 shows as 60 and 1500 as 1.
			long msec = m_subAchievementList[ _subIndex ].CompleteCount / 1000;
			return string.Format(m_SubAchievementDisplayStringTemplate, msec );
		}
		public Sprite GetSubAchievementIconSprite( int _subIndex ) { return UISprite.Instance.GetSubAchievement( _subIndex ); }

		
		// =========================================================================
		// Method for reward
		public void ProvideReward( int _subIndex )
		{
			// Only the next unpaid tier can be paid: with two rewards already given, index 2 pays
			// and raises the count to 3, while index 1 or 3 does nothing.
			if( m_subAchievementRewardProvidedCount == _subIndex )
			{
				Inventory.Instance.AddItem( m_rewardItemID, m_subAchievementList[_subIndex].RewardCount );
				
				m_subAchievementRewardProvidedCount++;
				// The save string is rebuilt before Save because Save writes the cached strings,
				// not the live tier state.
				UpdateSaveStr();
				AchievementManager.Instance.Save();
				
				UserTaskManager.Instance.OnObtainItem( m_rewardItemID, m_subAchievementList[ _subIndex ].RewardCount );
			}
		}

		public bool isRewardProvided( int _subIndex )
		{
			// True for every tier below the paid count, e.g. a count of 2 means tiers 0 and 1 were
			// paid.
			return m_subAchievementRewardProvidedCount > _subIndex;
		}
		
		
		// =========================================================================
		// Method for progress event
		public void ApplySavedData( int _subAchievementRewardProvidedCount, string _savedStr )
		{
			m_subAchievementRewardProvidedCount = _subAchievementRewardProvidedCount;
			
			// The completion count is derived from the tier states, so the tiers must have their
			// saved state applied before this call, as the serializer does.
			m_subAchievementCompleteCount = 0;
			foreach( SubAchievement sa in m_subAchievementList )
			{
				if( sa.State == UserTask.STATE_TYPE.COMPLETE )
					m_subAchievementCompleteCount++;
			}
			
			m_saveStr = _savedStr;
			// A null string means there was no stored record, so one is built from the current
			// state.
			if( m_saveStr == null )
				UpdateSaveStr();
		}
		
		
		public bool OnProgressEvent( int _eventTypeID, int _itemID, long _progressCount )
		{
			// A fully completed achievement ignores further progress and reports no change.
			if( IsAllSubAchievementComplete )
				return false;

			bool isChanged = false;
			
			for(int i = 0; i < m_subAchievementList.Length; i++)
			{
				if( m_subAchievementList[i].State == UserTask.STATE_TYPE.IN_PROGRESS )
				{
					// A nonzero return means this tier's progress moved; zero means the tier was
					// not affected.
					long progressCount = m_subAchievementList[i].OnProgressEvent( _eventTypeID, _itemID, _progressCount, 0 );
					if( progressCount != 0 )
					{
						isChanged = true;

						if( m_subAchievementList[i].State == UserTask.STATE_TYPE.COMPLETE )
						{
							m_subAchievementCompleteCount++;

							AchievementManager.Instance.HandleCompletedSubAchievement(this, i);

							// A completion from any event except AWARD_HUNTER also notifies
							// UserTaskManager.OnAwardHunter.
							if( _eventTypeID != (int)EVENT_TYPE.AWARD_HUNTER )
								UserTaskManager.Instance.OnAwardHunter();
						}

						// The percent is truncated, e.g. 30 of 120 gives 0.25 and then 25; it is
						// reported under the event type, not the achievement index.
						float fAchieveProgress = (float)m_subAchievementList[i].ProgressCount / (float)m_subAchievementList[i].CompleteCount;
						int achievePercent = (int)( fAchieveProgress * 100f );
						GameCenterManager.Instance.UnlockAchievement( ( USERTASK_EVENT_TYPE ) _eventTypeID, achievePercent );
					}

					// With OVERWRITE progress only the first in-progress tier receives the event;
					// with other types every in-progress tier does.
					if( m_progressType == UserTask.PROGRESS_TYPE.OVERWRITE )
						break;
				}
			}
						
			if( isChanged )
				UpdateSaveStr();
			
			// Returning the change flag lets the caller save once for a whole batch of
			// achievements.
			return isChanged;
		}

		internal bool OnResetEvent( int _resetEventTypeID )
		{
			if( IsAllSubAchievementComplete )
				return false;

			bool isChanged = false;
			for(int i = 0; i < m_subAchievementList.Length; i++)
			{
				if( m_subAchievementList[i].OnResetEvent(_resetEventTypeID) != 0 )
					isChanged = true;
			}
			
			if( isChanged )
				UpdateSaveStr();
			
			return isChanged;
		}

		/// <summary>
		/// Unlike the progress and reset handlers, this runs even when all tiers are complete.
		/// </summary>
		public bool ResetProgressByEventType(int _eventTypeID, int _itemID)
		{
			bool isChanged = false;
			for(int i = 0; i < m_subAchievementList.Length; i++)
			{
				if( m_subAchievementList[i].ResetProgressByEventType(_eventTypeID, _itemID) != 0 )
					isChanged = true;
			}
			
			if( isChanged )
				UpdateSaveStr();
			
			return isChanged;
		}
		
		// =========================================================================
		// Private
		internal void UpdateSaveStr()
		{
			m_saveStr = AchievementSerializer.CreateAchievementSaveStr( this );
		}
	}
}
