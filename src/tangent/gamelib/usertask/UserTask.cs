using System;
using System.Collections.Generic;

namespace tangent.gamelib.usertask
{
	/// <summary>
	/// A counted goal: events of one type, for any target or only for the listed target ids,
	/// bring ProgressCount up to CompleteCount. The reset events in its bit mask clear the progress
	/// of a task still in progress. Each event call returns the change in progress, 0 when the task
	/// did not change.
	/// </summary>
	public class UserTask
	{
		public enum PROGRESS_TYPE
		{
			PROGRESSIVE,	// adds the event's count
			SET_VALUE,		// takes the event's count
			SET_MAX_VALUE,	// keeps the highest count
			OVERWRITE,		// takes the event's count
		}

		public enum STATE_TYPE
		{
			IN_PROGRESS,
			COMPLETE,
		}

		private readonly int m_index;
		private readonly long m_completeCount;
		private readonly int m_eventTypeID;
		private readonly HashSet<int> m_eventTargetItemIDList;
		private readonly PROGRESS_TYPE m_progressType;
		private readonly int m_resetEventTypeIDList;

		/// <summary>
		/// A null target list accepts every target.
		/// </summary>
		public UserTask(int _index, long _completeCount, int _eventTypeID, HashSet<int> _eventTargetItemIDList, PROGRESS_TYPE _progressType, int _resetEventTypeIDList)
		{
			m_index = _index;
			m_completeCount = _completeCount;
			m_eventTypeID = _eventTypeID;
			m_eventTargetItemIDList = _eventTargetItemIDList;
			m_progressType = _progressType;
			m_resetEventTypeIDList = _resetEventTypeIDList;
		}

		public int Index { get { return m_index; } }
		public long CompleteCount { get { return m_completeCount; } }
		public long ProgressCount { get; private set; }
		public STATE_TYPE State { get; private set; }
		public bool IsComplete { get { return State == STATE_TYPE.COMPLETE; } }
		public string DisplayString { get; set; }

		/// <summary>
		/// Sets progress and state as they are, e.g. from a save.
		/// </summary>
		public void UpdateState(long _progressCount, STATE_TYPE _state)
		{
			ProgressCount = _progressCount;
			State = _state;
		}

		/// <summary>
		/// Progress first, then the reset of the given reset event type (0 for none). Reaching
		/// CompleteCount completes the task at CompleteCount.
		/// </summary>
		public long OnProgressEvent(int _eventTypeID, int _itemID, long _count, int _resetEventTypeID)
		{
			long lBefore = ProgressCount;
			if (IsTarget(_eventTypeID, _itemID))
			{
				long lProgress;
				switch (m_progressType)
				{
					case PROGRESS_TYPE.SET_VALUE:
					case PROGRESS_TYPE.OVERWRITE:
						lProgress = _count;
						break;
					case PROGRESS_TYPE.SET_MAX_VALUE:
						lProgress = Math.Max(ProgressCount, _count);
						break;
					default:
						lProgress = ProgressCount + _count;
						break;
				}

				if (lProgress >= m_completeCount)
				{
					UpdateState(m_completeCount, STATE_TYPE.COMPLETE);
				}
				else
				{
					ProgressCount = lProgress;
				}
			}
			OnResetEvent(_resetEventTypeID);
			return ProgressCount - lBefore;
		}

		public long OnResetEvent(int _resetEventTypeID)
		{
			if (State != STATE_TYPE.IN_PROGRESS || (m_resetEventTypeIDList & _resetEventTypeID) == 0)
			{
				return 0;
			}
			return ClearProgress();
		}

		public long ResetProgressByEventType(int _eventTypeID, int _itemID)
		{
			return IsTarget(_eventTypeID, _itemID) ? ClearProgress() : 0;
		}

		private bool IsTarget(int _eventTypeID, int _itemID)
		{
			return State == STATE_TYPE.IN_PROGRESS && _eventTypeID == m_eventTypeID
				&& (m_eventTargetItemIDList == null || m_eventTargetItemIDList.Contains(_itemID));
		}

		private long ClearProgress()
		{
			long lChange = -ProgressCount;
			ProgressCount = 0;
			return lChange;
		}
	}
}
