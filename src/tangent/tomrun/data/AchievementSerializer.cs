/*
 * Converts achievement progress to and from one text value kept in PlayerPrefs under
 * "AchievementProgress". The value is a version number followed by one
 * ";index,rewardsPaid,tier0,tier1,..." record per achievement, with -1 for a completed tier, e.g.
 * "1;0,1,-1,40;1,0,5,0". Save joins the cached records of all achievements, and Load parses the
 * stored value and pushes tier states and paid counts back into them.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;
using tangent.gamelib.util;
using tangent.gamelib.usertask;

namespace tangent.tomrun.data
{
	public class AchievementSerializer
	{
		private const string SAVE_TEMPLATE = "{0};{1}";
		private const int CURRENT_VERSION = 1;
		
		private PlayerPrefsString m_ppsSaveData = PlayerPrefsString.Create( "AchievementProgress", string.Empty );

		// ===================================================================================================================================
		public const int PROGRESS_COUNT_VALUE_FOR_COMPLETE = -1;
		
		public static string CreateAchievementSaveStr( Achievement _achievement )
		{
			SubAchievement[] subAchievements = _achievement.SubAchievementList;
			
			// Three-tier achievements use a single Format call; the loop branch writes the same
			// layout for any other tier count.
			if( subAchievements.Length == 3)
			{
				return string.Format (";{0},{1},{2},{3},{4}", 
				                 _achievement.Index, 
				                 _achievement.SubAchievementRewardProvidedCount,
				                 subAchievements[0].IsComplete ? PROGRESS_COUNT_VALUE_FOR_COMPLETE : subAchievements[0].ProgressCount,
				                 subAchievements[1].IsComplete ? PROGRESS_COUNT_VALUE_FOR_COMPLETE : subAchievements[1].ProgressCount,
				                 subAchievements[2].IsComplete ? PROGRESS_COUNT_VALUE_FOR_COMPLETE : subAchievements[2].ProgressCount );
			}
			else
			{
				StringBuilder saveStr = new StringBuilder();
				 saveStr.Append( ";" + _achievement.Index.ToString ());
				 saveStr.Append( "," + _achievement.SubAchievementRewardProvidedCount.ToString ());

                for( int i = 0; i < _achievement.SubAchievementCount; ++i )
                {
                    if(subAchievements[i].IsComplete)
                    {
                        saveStr.Append("," + PROGRESS_COUNT_VALUE_FOR_COMPLETE);
                    }
                    else
                    {
                        saveStr.Append("," + subAchievements[i].ProgressCount.ToString());
                    }
                }
				
				return saveStr.ToString ();
			}
		}

		// ===================================================================================================================================
		// Methods for save and load
		internal void Save( Achievement[] _achievementList )
		{
			StringBuilder saveStr = new StringBuilder();
			
			saveStr.Append( CURRENT_VERSION.ToString() );
			
			foreach( Achievement achievement in _achievementList )
				saveStr.Append( achievement.SaveStr );
			
			m_ppsSaveData.SetValue(saveStr.ToString () );
		}
		
		internal void Load( Achievement[] _achievementList )
		{
			if( m_ppsSaveData.Value != null  &&  m_ppsSaveData.Value.Length > 0 )
			{
				// achievementProgressList를 줄단위로 파싱
				string[] arrStrLineList = m_ppsSaveData.Value.Split( LINE_DELIMITER_CHAR_LIST, StringSplitOptions.RemoveEmptyEntries );
				
				// 버젼이 맞지 않으면 무시
				int saveVersion = System.Convert.ToInt32( arrStrLineList[ 0 ] );
				// A different version leaves every achievement as constructed, with no saved data
				// applied.
				if( saveVersion != CURRENT_VERSION)
					return;
				
				Load_Version_1( _achievementList, arrStrLineList );
			}
            else
            {
                // With no stored value, every tier starts at zero and in progress, and each
                // achievement builds a fresh record.
                foreach( Achievement achievement in _achievementList )
                {
					for( int i = 0; i < achievement.SubAchievementList.Length; ++i )
						achievement.SubAchievementList[i].UpdateState (0, UserTask.STATE_TYPE.IN_PROGRESS);
					
                    achievement.ApplySavedData( 0, null );
                }
            }
		}
		
		private static char[] LINE_DELIMITER_CHAR_LIST = new char[]{ ';' };
		
		private void Load_Version_1( Achievement[] _achievementList, string[] _arrStrLineList )
		{
			// 첫째 라인은 버전이므로 1부터 로딩
			for( int i = 1; i < _arrStrLineList.Length; ++i )
			{
				int[] arrAchievementData = StringUtil.ConvertStrListToIntArray( _arrStrLineList[ i ] );
				
				int _index = arrAchievementData[ 0 ];
				// The stored index selects the achievement by its array position.
				Achievement achievement = _achievementList[ _index ];

				for( int j = 0; j < achievement.SubAchievementList.Length; ++j )
				{
					// Tier values start at position 2, after the index and the paid count.
					long progressCount = arrAchievementData[ j + 2 ];
					UserTask.STATE_TYPE stateType = UserTask.STATE_TYPE.IN_PROGRESS;
					
					// Complete일 경우 progressCount를 ProgressCount로 치환하고 state를 Complete로 변경
					if( progressCount == PROGRESS_COUNT_VALUE_FOR_COMPLETE )
					{
						progressCount = achievement.SubAchievementList[ j ].CompleteCount;
						stateType = UserTask.STATE_TYPE.COMPLETE;
					}
					
					achievement.SubAchievementList[ j ].UpdateState( progressCount, stateType );
				}
				
				// The leading separator is put back so the cached record has the same form
				// CreateAchievementSaveStr produces.
				achievement.ApplySavedData( arrAchievementData[ 1 ], ";"+_arrStrLineList[ i ] );
			}
		}
	}
}
