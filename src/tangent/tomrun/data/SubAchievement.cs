/*
 * A UserTask that also carries a fixed reward count. The constructor forwards every task parameter
 * to the base and keeps only the reward count, which RewardCount exposes read-only.
 */
using System.Collections.Generic;
using tangent.gamelib.usertask;

namespace tangent.tomrun.data
{
	public class SubAchievement : UserTask
	{
		private readonly int m_rewardCount;

		public int RewardCount
		{
			get
			{
				return m_rewardCount;
			}
		}

		/// <summary>
		/// Parameters follow the base constructor's order, with _rewardCount appended last.
		/// </summary>
		public SubAchievement(int _index, long _completeCount, int _eventTypeID, HashSet<int> _eventTargetItemIDList, PROGRESS_TYPE _progressType, int _resetEventTypeIDList, int _rewardCount)
            : base(_index, _completeCount, _eventTypeID, _eventTargetItemIDList, _progressType, _resetEventTypeIDList)
		{
			m_rewardCount = _rewardCount;
		}
	}
}
