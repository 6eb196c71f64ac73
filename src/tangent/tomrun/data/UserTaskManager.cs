/*
 * Turns gameplay events such as runs, jumps, item use, purchases and social actions into progress
 * reports for missions and achievements. Most On... methods map their event to a
 * USERTASK_EVENT_TYPE plus an item or target ID and a count. OnProgressEvent then passes those
 * same values to MissionManager and afterwards to AchievementManager. A little run state is kept
 * here: whether a run is in progress, which gates OBTAIN_AT_RUNNING, and whether the top-score
 * event has already fired. The static helpers parse ';'-separated ID lists and choose how each
 * event type is applied to progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using tangent.gamelib.usertask;
using tangent.tomrun.item ;

namespace tangent.tomrun.data
{
	public class UserTaskManager {
        /// <summary>
        /// Separator for the ID lists parsed by the two static helpers. Empty pieces, such as the
        /// middle of "A;;B", are dropped.
        /// </summary>
        private static char[] ITEM_ID_DELIMITER_CHAR_LIST = new char[] { ';' };

        static UserTaskManager s_objSingleton = null;        

        private bool m_isRunning = false;
        private bool m_isBreakMyTopScore = false;
        /// <summary>
        /// Item IDs in use during the current run: added when use starts, removed when it ends, and
        /// emptied when the run ends.
        /// </summary>
        private HashSet<int> m_activeItemListInRunning = new HashSet<int>();

        /// <summary>
        /// Mission 상태변경시 호출할 콜백 함수도 미리 등록해 둔다 
        /// </summary>
        private UserTaskManager()
        {
            // The subscription lives as long as this instance. After DataClear, the next Instance
            // access builds a new manager that subscribes again.
            MissionManager.Instance.OnMissionSetComplete += OnMissionSetComplete;
        }
        
        public static UserTask.PROGRESS_TYPE GetProgressTypeForEvent( int _eventType )
        {
            // OBTAIN_CHARACTER maps to SET_VALUE and OBTAIN_COIN_EXACTLY to SET_MAX_VALUE. Any
            // other number, including values outside the enum, is PROGRESSIVE.
            switch( (USERTASK_EVENT_TYPE )_eventType )
            {
            case USERTASK_EVENT_TYPE.OBTAIN_CHARACTER :
                return UserTask.PROGRESS_TYPE.SET_VALUE ;
            case USERTASK_EVENT_TYPE.OBTAIN_COIN_EXACTLY :
                return UserTask.PROGRESS_TYPE.SET_MAX_VALUE ;
            default :
                return UserTask.PROGRESS_TYPE.PROGRESSIVE ;
            }
        }

        /// <summary>
        /// Combines reset event names from a ';'-separated string into one mask by OR-ing their
        /// enum values. Null or empty input gives NONE.
        /// </summary>
        public static int GetResetEventTypeIDList( string _strEventTypeIDList )
        {
            int ret = (int)USERTASK_RESET_EVENT_TYPE.NONE ;

            if( null != _strEventTypeIDList && 0 < _strEventTypeIDList.Length )
            {
                string[] aUserTaskItemTypeIdStringList = _strEventTypeIDList.Split( ITEM_ID_DELIMITER_CHAR_LIST, StringSplitOptions.RemoveEmptyEntries );
                foreach( string itemIndexString in aUserTaskItemTypeIdStringList )
                {
                    try // string to USERTASK_RESET_EVENT_TYPE
                    {
                        USERTASK_RESET_EVENT_TYPE eResetEventType = (USERTASK_RESET_EVENT_TYPE)Enum.Parse(typeof(USERTASK_RESET_EVENT_TYPE), itemIndexString);
                        // NONE and MAX are left out, and names that fail to parse are skipped
                        // silently by the catch below, so "X;BAD" yields just X's value.
                        if (USERTASK_RESET_EVENT_TYPE.MAX != eResetEventType && USERTASK_RESET_EVENT_TYPE.NONE != eResetEventType)
                        {
                            ret |= ((int)eResetEventType);
                        }
                    }
                    catch( Exception )
                    {
                    }
                }
            }

            return ret ;
        }

        /// <summary>
        /// Tries each piece as an ITEM_PREDEFINED_ID, then a USERTASK_ACTION_TARGET_TYPE, then a
        /// USERTASK_RUNNING_LANE_TYPE, then a plain integer. The first parse that succeeds wins,
        /// and continue skips the rest. Duplicates collapse in the set, and null or empty input
        /// returns null rather than an empty set.
        /// </summary>
        public static HashSet<int> ParseTargetItemIdList( string _strIdItemList )
		{
            if (null != _strIdItemList && 0 < _strIdItemList.Length)
            {
                HashSet<int> targetItemIdList = new HashSet<int>();

                string[] aUserTaskItemTypeIdStringList = _strIdItemList.Split(ITEM_ID_DELIMITER_CHAR_LIST, StringSplitOptions.RemoveEmptyEntries);
                foreach (string itemIndexString in aUserTaskItemTypeIdStringList)
                {
                    try // string to ITEM_PREDEFINED_ID
                    {
                        ITEM_PREDEFINED_ID eToolItemID = (ITEM_PREDEFINED_ID)Enum.Parse(typeof(ITEM_PREDEFINED_ID), itemIndexString);
                        targetItemIdList.Add((int)eToolItemID);
                        continue;
                    }
                    catch (Exception)
                    {
                    }

                    try // string to USERTASK_ACTION_TARGET_TYPE
                    {
                        USERTASK_ACTION_TARGET_TYPE eActionTargetType = (USERTASK_ACTION_TARGET_TYPE)Enum.Parse(typeof(USERTASK_ACTION_TARGET_TYPE), itemIndexString);
                        targetItemIdList.Add((int)eActionTargetType);
                        continue;
                    }
                    catch (Exception)
                    {
                    }

                    try // string to USERTASK_RUNNING_LANE_TYPE
                    {
                        // Lane names become the same numbers that OnJump, OnRoll and OnBump send
                        // in the item ID slot.
                        USERTASK_RUNNING_LANE_TYPE eRunningLaneType = (USERTASK_RUNNING_LANE_TYPE)Enum.Parse(typeof(USERTASK_RUNNING_LANE_TYPE), itemIndexString);
                        targetItemIdList.Add((int)eRunningLaneType);
                        continue;
                    }
                    catch (Exception)
                    {
                    }

                    try // string to Integer
                    {
                        targetItemIdList.Add(Convert.ToInt32(itemIndexString));
                    }
                    catch (Exception)
                    {
                        // A piece that no parser accepts is logged, Debug.Break pauses the editor
                        // player, and parsing goes on with the next piece.
                        Debug.LogError("Parsing Error : " + itemIndexString);
                        Debug.Break();
                    }
                }

                return targetItemIdList;
            }

			return null;
		}

        /// <summary>
        /// 싱글톤
        /// </summary>
		public static UserTaskManager Instance
		{
			get
			{
				if(null == s_objSingleton)
				{
					s_objSingleton = new UserTaskManager() ;
				}

				return s_objSingleton ;
			}
		}

        /// <summary>
        /// (@see DataLoader)데이터를 모두 지울때 
        /// </summary>
		public void DataClear()
		{
            // Only forgets the singleton, so the next Instance access starts with run state reset.
            s_objSingleton = null;
		}

        public void OnMissionSetComplete(MissionSet _missionSet)
        {
            // After a mission set completes, a top-score break can be reported again within the
            // same run.
            m_isBreakMyTopScore = false;
        }

        public void OnStartRunning()
        {
            m_isRunning = true;
            // Rearms the once-per-run BREAK_MY_TOP_SCORE report.
            m_isBreakMyTopScore = false;
        }

        public void OnEndRunning(long _acquiredCoinTotal)
        {
            m_isRunning = false;
            m_activeItemListInRunning.Clear();

            // The run's coin total goes out as OBTAIN_COIN_EXACTLY (SET_MAX_VALUE), followed by
            // one COMPLETE_RUN. For example, a 350-coin run reports (OBTAIN_COIN_EXACTLY, 0, 350),
            // then (COMPLETE_RUN, 0, 1).
            OnProgressEvent(USERTASK_EVENT_TYPE.OBTAIN_COIN_EXACTLY, 0, _acquiredCoinTotal);
            OnProgressEvent(USERTASK_EVENT_TYPE.COMPLETE_RUN, 0, 1);
        }

        public void OnEnterLobby()
        {
            m_isRunning = false;
        }

        public void OnStartUsingRunningItem(int _itemID)
        {
            m_activeItemListInRunning.Add(_itemID);
        }

        public void OnEndUsingRunningItem(int _itemID, bool _isFullDuration)
        {
            m_activeItemListInRunning.Remove(_itemID);

            // Consecutive-use progress for this item is reset when use stops, so
            // USE_ITEM_CONSECUTIVE_MILLISECOND counts only within one unbroken use. The
            // full-duration event is reported afterwards.
            ResetProgressByEventType(USERTASK_EVENT_TYPE.USE_ITEM_CONSECUTIVE_MILLISECOND, _itemID);

            if (_isFullDuration)
            {
                OnProgressEvent(USERTASK_EVENT_TYPE.COMPLETE_USING_ITEM_FULL_DURATION, _itemID, 1);
            }
        }

        public void OnUsingRunningItemDeltaTime(int _itemID, int _deltaTimeInMilliSec)
        {
            // Each call reports its milliseconds as PROGRESSIVE consecutive-use progress, until
            // OnEndUsingRunningItem resets it for this item.
            OnProgressEvent(USERTASK_EVENT_TYPE.USE_ITEM_CONSECUTIVE_MILLISECOND, _itemID, _deltaTimeInMilliSec);
        }

        public void OnObtainCoinByVaccumCleaner(int _count)
        {
            OnProgressEvent(USERTASK_EVENT_TYPE.OBTAIN_COIN_BY_VACCUM_CLEANER, 0, _count);
        }
        
        public void OnBuyItem(int _itemID, long _count)
        {
            OnProgressEvent( USERTASK_EVENT_TYPE.BUY, _itemID, _count ) ;

            // A purchase counts both as BUY and, through OnObtainItem, as an obtain, including
            // OBTAIN_AT_RUNNING when bought during a run.
            OnObtainItem(_itemID, _count);
        }

        public void OnConsumeCoinForBuying(int nItemID, int nPrice)
        {
        }

        public void OnObtainItem( int _itemID, long _count )
        {
			int resetEventType = (int)USERTASK_RESET_EVENT_TYPE.NONE;
			// Picks the reset type sent with the obtain events: friend rolling money gives
			// OBTAIN_COIN, the four gem tools give OBTAIN_COIN_OR_GEM, and every other item stays
			// NONE.
			switch ( _itemID )
			{				
				case ((int)ITEM_PREDEFINED_ID.FRIEND_ROLLING_MONEY) :
				{
					resetEventType = (int)USERTASK_RESET_EVENT_TYPE.OBTAIN_COIN;
				}	
				break ;

				case ((int)ITEM_PREDEFINED_ID.TOOL_TYPE_GEM_ORANGE) : // fall through 
				case ((int)ITEM_PREDEFINED_ID.TOOL_TYPE_GEM_PURPLE) :
				case ((int)ITEM_PREDEFINED_ID.TOOL_TYPE_GEM_BLUE) :
				case ((int)ITEM_PREDEFINED_ID.TOOL_TYPE_GEM_GREEN) :
				{
					resetEventType = (int)USERTASK_RESET_EVENT_TYPE.OBTAIN_COIN_OR_GEM;
				}
				break ;
			}

            OnProgressEvent( USERTASK_EVENT_TYPE.OBTAIN, _itemID, _count, resetEventType );

            // OBTAIN_AT_RUNNING is reported only between OnStartRunning and the next OnEndRunning
            // or OnEnterLobby.
            if( m_isRunning )
            {
                OnProgressEvent( USERTASK_EVENT_TYPE.OBTAIN_AT_RUNNING, _itemID, _count, resetEventType );
            }
        }

        public void OnConsumeItem(int _itemID, long _count)
        {
            OnProgressEvent(USERTASK_EVENT_TYPE.CONSUME, _itemID, _count);
        }
        
        public void OnObtainCostume( int _nCurrentCostumeCount )
        {
            OnProgressEvent( USERTASK_EVENT_TYPE.OBTAIN_COSTUME, 0, _nCurrentCostumeCount ) ;
        }
        
        public void OnObtainCharacter( int _nCurrentCharacterCount )
        {
            // Passes the current character total, matching the SET_VALUE type that
            // GetProgressTypeForEvent gives this event.
            OnProgressEvent( USERTASK_EVENT_TYPE.OBTAIN_CHARACTER, 0, _nCurrentCharacterCount ) ;            
        }

        public void OnJump( USERTASK_RUNNING_LANE_TYPE _lane )
        {
            // The lane's enum number travels in the item ID slot, matching what
            // ParseTargetItemIdList yields for lane names.
            OnProgressEvent( USERTASK_EVENT_TYPE.JUMP, (int)_lane, 1 ) ;
        }

        public void OnJumpOver( USERTASK_ACTION_TARGET_TYPE _target )
        {
            OnProgressEvent( USERTASK_EVENT_TYPE.JUMP_OVER, (int)_target, 1 ) ;
        }
        
        public void OnRoll( USERTASK_RUNNING_LANE_TYPE _lane )
        {
            OnProgressEvent( USERTASK_EVENT_TYPE.ROLL, (int)_lane, 1 ) ;
        }
        public void OnRollUnder( USERTASK_ACTION_TARGET_TYPE _target )
        {
            OnProgressEvent( USERTASK_EVENT_TYPE.ROLL_UNDER, (int)_target, 1 ) ;
        }
        public void OnBump( USERTASK_RUNNING_LANE_TYPE _lane, USERTASK_ACTION_TARGET_TYPE _target )
        {
            // One bump is reported twice: once per lane as BUMP and once per target as BUMP_INTO.
            OnProgressEvent( USERTASK_EVENT_TYPE.BUMP, (int)_lane, 1 ) ;
            OnProgressEvent( USERTASK_EVENT_TYPE.BUMP_INTO, (int)_target, 1 ) ;
        }

        public void OnCompleteDailyMission()
        {
            OnProgressEvent( USERTASK_EVENT_TYPE.COMPLETE_DAILY_MISSION, 0, 1 ) ;
        }

        public void OnCompleteSubMission()
        {
            OnProgressEvent( USERTASK_EVENT_TYPE.COMPLETE_SUB_MISSION, 0, 1 ) ;
        }

        public void OnBeatFriend()
        {
            OnProgressEvent(USERTASK_EVENT_TYPE.BEAT_FRIEND, 0, 1);
        }
        public void OnBreakMyTopScore()
        {
            // Reports at most once until OnStartRunning or OnMissionSetComplete clears the guard,
            // however often the score is beaten.
            if(!m_isBreakMyTopScore)
            {
                m_isBreakMyTopScore = true;
                OnProgressEvent(USERTASK_EVENT_TYPE.BREAK_MY_TOP_SCORE, 0, 1);
            }
        }
        public void OnOpenRandomBox()
        {
            // Random boxes are reported against the fixed UNIQUE_EVENTPACKAGE_RIGHTANDBONBON ID.
            OnProgressEvent( USERTASK_EVENT_TYPE.OPEN_RANDOMBOX, 
                             (int)ITEM_PREDEFINED_ID.UNIQUE_EVENTPACKAGE_RIGHTANDBONBON,
                             1 ) ;
        }

        public void OnFacebookPoke()
        {
            OnProgressEvent( USERTASK_EVENT_TYPE.FACEBOOK_POKE, 0, 1 );
        }

        public void OnAwardHunter()
        {
            OnProgressEvent( USERTASK_EVENT_TYPE.AWARD_HUNTER, 0, 1 );
        }

        public void OnObtainFriendCoin( int _count )
        {
            OnProgressEvent(USERTASK_EVENT_TYPE.OBTAIN_FRIEND_COIN, (int)ITEM_PREDEFINED_ID.FRIEND_ROLLING_MONEY, _count);
        }

        private void OnProgressEvent(USERTASK_EVENT_TYPE _eventType, int _itemID, long _count, int _resetEventType = (int)USERTASK_RESET_EVENT_TYPE.NONE )
        {
            // Missions receive each event before achievements, both with the same event number,
            // item ID, count and reset mask.
            MissionManager.Instance.OnProgressEvent( (int)_eventType, _itemID, _count, _resetEventType );
            AchievementManager.Instance.OnProgressEvent((int)_eventType, _itemID, _count, _resetEventType);
        }

        private void OnResetEvent(USERTASK_RESET_EVENT_TYPE _resetEventType)
        {
            MissionManager.Instance.OnResetEvent((int)_resetEventType);
            AchievementManager.Instance.OnResetEvnet((int)_resetEventType);
        }

        private void ResetProgressByEventType(USERTASK_EVENT_TYPE _eventType, int _itemID)
        {
            MissionManager.Instance.ResetProgressByEventType((int)_eventType, _itemID);
            // Clears stored progress for this event type and item in both managers.
            AchievementManager.Instance.ResetProgressByEventType((int)_eventType, _itemID);
        }
    }
}
