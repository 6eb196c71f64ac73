/*
 * Central access point for achievement state. OnDataLoadComplete takes the built achievements,
 * restores saved progress through AchievementSerializer and indexes the achievements by event type
 * and reset type. Game code then forwards progress events, reset events and per-event-type
 * progress resets here. The nested manager sends each one only to the achievements that match and
 * saves once if any of them changed. Tier completions are passed on through the
 * OnSubAchievementComplete event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using tangent.gamelib.usertask;

namespace tangent.tomrun.data
{
	using EVENT_TYPE = USERTASK_EVENT_TYPE;
	using RESET_EVENT_TYPE = USERTASK_RESET_EVENT_TYPE;
	
	public class AchievementManager
	{
		// ===================================================================================================================================
		// AchieveManager Singleton
		private static AchievementManager s_objSingleton;
		public static AchievementManager Instance
		{
			get
			{
				if( s_objSingleton == null )
					s_objSingleton = new AchievementManager();
				
				return s_objSingleton;
			}
		}
		
		// ===================================================================================================================================
		// ===================================================================================================================================
		public delegate void OnSubAchievementCompleteDelegate( Achievement _achievement, int _subIndex );
		public event OnSubAchievementCompleteDelegate OnSubAchievementComplete;
		
		// ===================================================================================================================================
		private Achievement[] m_achievementList;
		private AchievementProgressEventManager m_progressEventManager;
		private AchievementSerializer m_serializer = new AchievementSerializer();
		
		public Achievement[] AllAchievementList { get { return m_achievementList; } }

		// ===================================================================================================================================
		public void OnProgressEvent( int _eventTypeID, int _itemID, long _progressCount, int _resetEventType = 0 )
		{
			// All three forwarding methods need OnDataLoadComplete to have run first; before that
			// the router is null and the call throws a NullReferenceException.
			m_progressEventManager.OnProgressEvent( _eventTypeID, _itemID, _progressCount, _resetEventType );
		}
		
		public void OnResetEvnet( int _resetEventType )
		{
			m_progressEventManager.OnResetEvnet( _resetEventType );
		}
		
		public void ResetProgressByEventType( int _eventTypeID, int _itemID )
		{
			m_progressEventManager.ResetProgressByEventType( _eventTypeID, _itemID );
		}
		
		// ===================================================================================================================================
		// Method for loader
		public void OnDataLoadComplete( Achievement[] _achievementList )
		{
			m_achievementList = _achievementList;
			// Saved progress is applied before the router is built, so no event reaches
			// achievements still in their unloaded state.
			m_serializer.Load( m_achievementList );

			m_progressEventManager = new AchievementProgressEventManager( m_achievementList );
		}

		/// <summary>
		/// Called by Achievement when a tier completes, and subscribing to the event is optional.
		/// </summary>
		public void HandleCompletedSubAchievement( Achievement _achievement, int _subIndex )
		{
			if( OnSubAchievementComplete != null )
				OnSubAchievementComplete( _achievement, _subIndex );
		}
		
		/// <summary>
		/// Writes the cached save strings of all achievements as one value; each Achievement
		/// refreshes its own string before calling this.
		/// </summary>
		public void Save()
		{
			m_serializer.Save( m_achievementList );
		}

		// ===================================================================================================================================
		// ===================================================================================================================================
		private class AchievementProgressEventManager
		{
			/// <summary>
			/// Indexed directly by event type ID, with one list for each value from 0 to MAX - 1;
			/// an ID outside that range throws.
			/// </summary>
			private List< List< Achievement > > m_achievementListByEvnetTypeId = new List< List< Achievement > >();
			/// <summary>
			/// Keyed by each reset enum value except NONE and MAX.
			/// </summary>
			private Dictionary< int, List< Achievement > > m_achievementListByResetEventTypeID = new Dictionary< int, List< Achievement > >();
			
			public AchievementProgressEventManager( Achievement[] _achievementList )
			{
				var valueList = System.Enum.GetValues( typeof(USERTASK_RESET_EVENT_TYPE) ).Cast< USERTASK_RESET_EVENT_TYPE >().Select( t => ( int )t );
				
				for( int i = 0; i < (int)EVENT_TYPE.MAX; ++i )
					m_achievementListByEvnetTypeId.Add( new List< Achievement >() );


				foreach( var type in valueList )
				{
					if( type == ( int )RESET_EVENT_TYPE.NONE || type == ( int )RESET_EVENT_TYPE.MAX )
						continue;
					
					m_achievementListByResetEventTypeID[ type ] = new List< Achievement >();
				}
				
				foreach( Achievement achievement in _achievementList )
				{
					m_achievementListByEvnetTypeId[ achievement.eventTypeID ].Add( achievement );
					
					if( achievement.ResetEventTypeIDList > 0 )
					{
						foreach( var type in valueList )
						{
							if( type == ( int )RESET_EVENT_TYPE.NONE || type == ( int )RESET_EVENT_TYPE.MAX )
								continue;
							
							// Masks are matched bit by bit: with enum values 1, 2 and 4, a mask of
							// 5 files the achievement under 1 and 4.
							if( ( achievement.ResetEventTypeIDList & type ) > 0 )
								m_achievementListByResetEventTypeID[ type ].Add( achievement );
						}
					}
				}
			}
			
			// =================================================================================================
			public void OnProgressEvent( int _eventTypeID, int _itemID, long _progressCount, int _resetEventTypeID )
			{
				bool isSave = false;
				
				var achievementListByEvnetType = m_achievementListByEvnetTypeId[ _eventTypeID ];
				foreach( Achievement achievement in achievementListByEvnetType )
				{
					if( achievement.OnProgressEvent( _eventTypeID, _itemID, _progressCount ) )
						isSave = true;
				}
				
				// The reset runs without its own save, so a single Save covers both the progress
				// changes and the reset changes.
				if( _resetEventTypeID != (int)RESET_EVENT_TYPE.NONE && OnResetEvnet( _resetEventTypeID, false ) )
					isSave = true;
				
				if( isSave )
					AchievementManager.Instance.Save();
			}
			
			public bool OnResetEvnet( int _resetEventTypeID, bool _saveImmediately = true )
			{
				bool isSave = false;
				
				// A reset type that is not a registered key, such as NONE, makes the indexer throw
				// a KeyNotFoundException.
				var achievementListByResetEventType = m_achievementListByResetEventTypeID[ _resetEventTypeID ];
				if( achievementListByResetEventType != null  &&  achievementListByResetEventType.Count > 0)
				{
					foreach( Achievement achievement in achievementListByResetEventType )
					{
						if( achievement.OnResetEvent( _resetEventTypeID ) )
							isSave = true;
					}
				}
				
				// When saving immediately, Save runs whether or not anything changed; the return
				// value lets callers that defer saving decide for themselves.
				if( _saveImmediately )
					AchievementManager.Instance.Save();
				
				return isSave;
			}
			
			public void ResetProgressByEventType( int _eventTypeID, int _itemID )
			{
				bool isSave = false;
				
				var achievementListByEvnetType = m_achievementListByEvnetTypeId[ _eventTypeID ];
				foreach( Achievement achievement in achievementListByEvnetType )
				{
					if( achievement.ResetProgressByEventType( _eventTypeID, _itemID ) )
						isSave = true;
				}

				if( isSave )
					AchievementManager.Instance.Save();
			}
		}
	}
}
