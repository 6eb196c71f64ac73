/*
 * Reads achievement definitions and their display strings from two CSV tables and turns them into
 * Achievement objects. Each loader parses its CSV into row objects and hands the list to
 * AchievementDataManager. The manager waits until both lists are present, then builds one
 * Achievement with its tiers per definition row, attaches the localized texts and passes the array
 * to AchievementManager. Definition rows keep several values as semicolon-separated text that is
 * only split when the tiers are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using tangent.gamelib.localization;
using tangent.gamelib.usertask;

namespace tangent.tomrun.data
{
	public class AchievementData : CSV2ClassBase
	{
		/// <summary>
		/// CSV header names must match these property names exactly, since CSV2ClassBase sets them
		/// by reflection.
		/// </summary>
		public int Index { get; private set; }
		public string EventType { get; private set; }
		public string TargetItemIDList{ get; private set; }
		public string ResetEventType { get; private set; }
		public string CompleteCountList { get; private set; }
		public string RewardItemID { get; private set; }
		public string RewardItemCountList { get; private set; }

		/// <summary>
		/// Semicolon list of tier targets, e.g. "100;500;1000" gives three tiers; its length
		/// decides how many tiers the achievement has.
		/// </summary>
		public long[] GetCompleteCountList() { return ConvertToLongList( CompleteCountList ); }

		public int GetRewardItemID() { return ItemDataCSV.ConvertItemId(RewardItemID); }
		public int[] GetRewardItemCountList() { return ConvertToIntList( RewardItemCountList ); }
		
		// ===================================================================================================================================
		static private char[] DELIMITER_CHAR_LIST = new char[]{ ';' };
		
		private int[] ConvertToIntList( string _strListValue )
		{
			// Empty pieces are dropped, so "100;;500" yields two values and an empty cell yields
			// an empty array; a non-numeric piece makes Convert throw a FormatException.
			string[] arrStrNumber = _strListValue.Split( DELIMITER_CHAR_LIST, StringSplitOptions.RemoveEmptyEntries );

			int[] arrNumber = new int[ arrStrNumber.Length ];
			for( int i = 0; i < arrStrNumber.Length; ++i )
				arrNumber[ i ] = Convert.ToInt32( arrStrNumber[ i ] );
			
			return arrNumber;
		}
		
		private long[] ConvertToLongList( string _strListValue )
		{
			string[] arrStrNumber = _strListValue.Split( DELIMITER_CHAR_LIST, StringSplitOptions.RemoveEmptyEntries );
			
			long[] arrNumber = new long[ arrStrNumber.Length ];
			for( int i = 0; i < arrStrNumber.Length; ++i )
				arrNumber[ i ] = Convert.ToInt64( arrStrNumber[ i ] );
			
			return arrNumber;
		}
	}
	
	// ===========================================================================================================================================
	// ===========================================================================================================================================
	// ===========================================================================================================================================
	// ===========================================================================================================================================
	public class AchievementDataLoader : DataLoader
	{
		public void SetData( string strCSV )
		{
			CSV2Class<AchievementData> achievementData = new CSV2Class<AchievementData>();
			achievementData.Load (strCSV);
			
			// The manager builds achievements from these rows only once the string table has also
			// been set.
			AchievementDataManager.Instance.SetAchievementData( achievementData.All );
		}
		
		public void DataClear()
		{
			// Passing null empties the list, and the rebuild that follows stops at its null check.
			AchievementDataManager.Instance.SetAchievementData( null );
		}
	}
	
	// ===========================================================================================================================================
	// ===========================================================================================================================================
	// ===========================================================================================================================================
	// ===========================================================================================================================================
	public class AchievementStringLoader : DataLoader
	{
		public void SetData( string strCSV )
		{
			CSV2Class<DisplayStringCSV> achievementStringData = new CSV2Class<DisplayStringCSV>();
			achievementStringData.Load (strCSV);
			
			AchievementDataManager.Instance.SetAchievemenStringData( achievementStringData.All );
		}
		
		public void DataClear()
		{
			AchievementDataManager.Instance.SetAchievemenStringData(null);
		}
	}

	// ===========================================================================================================================================
	// ===========================================================================================================================================
	// ===========================================================================================================================================
	// ===========================================================================================================================================
	public class AchievementDataManager
	{
		// ===========================================================================================================================================
		// AchieveManager Singleton
		
		private static AchievementDataManager s_objSingleton;
		
		/// <summary>
		/// Created on first access and discarded after each completed build, so the next access
		/// starts with both lists empty.
		/// </summary>
		public static AchievementDataManager Instance
		{
			get
			{
				if( s_objSingleton == null )
					s_objSingleton = new AchievementDataManager();
				
				return s_objSingleton;
			}
		}
		
		// ===========================================================================================================================================
		private List< AchievementData > m_achievementDataList;
		private List< DisplayStringCSV > m_achievementStringDataList;

		public AchievementDataManager()
		{
		}
		
		// ===========================================================================================================================================
		public void SetAchievementData( List< AchievementData > _achievementDataList )
		{
			// Either setter may run first; each attempts a rebuild, which goes ahead only once
			// both lists are set.
			m_achievementDataList = _achievementDataList;
			
			BuildAchievementList();
		}
		
		public void SetAchievemenStringData( List< DisplayStringCSV > _achievementStringDataList )
		{
			m_achievementStringDataList = _achievementStringDataList;
			
			BuildAchievementList();
		}
		
		// ===========================================================================================================================================
		// Private
		private void BuildAchievementList()
		{
			if( m_achievementDataList == null || m_achievementStringDataList == null )
				return;
			
			// Each achievement's index is its position in the definition list, not its Index
			// column, and both string IDs and save data refer to this position.
			Achievement[] achievementList = new Achievement[ m_achievementDataList.Count ];
			
			// --------------------------------------------------------------------------------
			// 업적 데이터를 객체화
			for( int i = 0; i < m_achievementDataList.Count; ++i )
			{
				AchievementData achievementData = m_achievementDataList[ i ];
				
				long[] completeCountList = achievementData.GetCompleteCountList();
				int[] rewardItemCountList = achievementData.GetRewardItemCountList();
					
				// One tier per target value; the reward count list is read at the same positions,
				// so it needs at least as many entries or indexing throws.
				int subAchievementCount = completeCountList.Length;
				// EventType holds an enum member name, and a name that is not in
				// USERTASK_EVENT_TYPE makes Enum.Parse throw.
				int eventType = (int)(USERTASK_EVENT_TYPE)System.Enum.Parse( typeof(USERTASK_EVENT_TYPE), achievementData.EventType );
				HashSet< int > eventTargetItemIDList = UserTaskManager.ParseTargetItemIdList( achievementData.TargetItemIDList );
				UserTask.PROGRESS_TYPE progressType = UserTaskManager.GetProgressTypeForEvent( eventType );
				// The reset event types are combined into one int that AchievementManager later
				// matches as a bit mask.
				int resetEventTypeIDList = UserTaskManager.GetResetEventTypeIDList( achievementData.ResetEventType );

				SubAchievement[] subAchievementtList = new SubAchievement[ subAchievementCount ];
				// Every tier shares the achievement's event type, target items, progress type and
				// reset mask, and differs only in its target and reward count.
				for( int j = 0; j < subAchievementCount; ++j )
					subAchievementtList[ j ] = new SubAchievement(
						j, completeCountList[ j ],
						eventType, eventTargetItemIDList, progressType, resetEventTypeIDList,
						rewardItemCountList[ j ] );

				achievementList[ i ] = new Achievement( i, subAchievementtList, 
					eventType, achievementData.GetRewardItemID(), 
					eventTargetItemIDList, progressType, resetEventTypeIDList );
            }
			
			// --------------------------------------------------------------------------------
			// 업적 스트링 파싱
			SUPPORTED_LANGUAGE_TYPE localeType = ( SUPPORTED_LANGUAGE_TYPE )System.Enum.Parse( typeof(SUPPORTED_LANGUAGE_TYPE), LocalizationManager.Instance.Language );
			
			// Every text is taken in the language named by LocalizationManager, parsed into
			// SUPPORTED_LANGUAGE_TYPE just above; a name that is not in that enum throws.
			foreach( var achievementString in m_achievementStringDataList )
			{
				// An ID without the letter s is a plain index, e.g. "3" sets the description of
				// achievement 3.
				if( achievementString.ID.IndexOf('s') < 0 )
				{
					// achievement desc.
					int index = Convert.ToInt32( achievementString.ID );
					achievementList[ index ].DisplayString = achievementString.GetStringByLanguage( localeType );
				}
				else
				{
					// sub-achievement desc.
					int index = Convert.ToInt32( achievementString.ID.Substring( 0, achievementString.ID.Length - 1 ) );
					// An ID with s loses its last character, so "3s" gives index 3 and sets the
					// tier text template that GetSubAchievementDisplayString fills with each
					// tier's target.
					achievementList[ index ].SubAchievementDisplayStringTemplate = achievementString.GetStringByLanguage( localeType );
				}
			}
			
			// --------------------------------------------------------------------------------
			AchievementManager.Instance.OnDataLoadComplete( achievementList );

			// Dropping the singleton releases both row lists after the handover, so a later load
			// must supply both tables again before achievements are rebuilt.
			s_objSingleton = null;
		}
	}
}
