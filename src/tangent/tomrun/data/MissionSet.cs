/*
 * Holds a group of three missions with one reward, and counts how many of them are complete.
 * Progress, reset, and skip events go to each in-progress mission. Each change is reported to
 * MissionManager. After a change, either the set-complete handler runs, once all three are done,
 * or the manager saves. Every loop reads exactly MISSION_COUNT_PER_SET entries, so the mission
 * array must hold at least three.
 */
using tangent.tomrun.item;

namespace tangent.tomrun.data
{
    public class MissionSet
    {
		/// <summary>
		/// Loops and Count use this fixed size rather than the array length.
		/// </summary>
		public const int MISSION_COUNT_PER_SET = 3;

		readonly int m_index;
        readonly int m_rewardItemID;
        readonly int m_rewardItemCount;
        readonly long m_rewardKeyCount;
        Mission[] m_missionList = new Mission[MISSION_COUNT_PER_SET];
        /// <summary>
        /// Changed only by Activate, UpdateCompleteCount and the increments in ForceSkipMission and
        /// OnProgressEvent.
        /// </summary>
        int m_completeCount = 0;

        internal MissionSet(
              MissionSetData _data
            , Mission[] _missionList
            )
        {
            m_index = _data.SetIndex;
            // The CSV keeps the reward ID as a string, which ItemDataCSV.ConvertItemId turns into
            // the int ID.
            m_rewardItemID = ItemDataCSV.ConvertItemId( _data.RewardItemID );
            m_rewardItemCount = _data.RewardItemCount;
            m_rewardKeyCount = _data.RewardKeyCount;
            m_missionList = _missionList;
        }

        /// <summary>
        /// Copies the reward values under a new index. The mission array is assigned by reference,
        /// so both sets share the same Mission objects and their states.
        /// </summary>
        public MissionSet( MissionSet objReferenceMissionSet, int nMissionSetIndex )
        {
            m_index = nMissionSetIndex;
            m_rewardItemID = objReferenceMissionSet.RewardItemID;
            m_rewardItemCount = objReferenceMissionSet.RewardItemCount;
            m_rewardKeyCount = objReferenceMissionSet.RewardKeyCount;
            m_missionList = objReferenceMissionSet.MissionList;
        }

        public int Index
        {
            get { return m_index; }
        }

        public int RewardItemID
        {
            get { return m_rewardItemID; }
        }

        public int RewardItemCount
        {
            get { return m_rewardItemCount; }
        }

        public int Count
        {
            get { return MISSION_COUNT_PER_SET; }
        }

        public int CompleteCount
        {
            get { return m_completeCount; }
        }

        public Mission[] MissionList
        {
            get { return m_missionList; }
        }

		/// <summary>
		/// Current inventory count of the reward item plus the reward amount; for example, holding
		/// 5 with a reward of 3 gives 8.
		/// </summary>
		public long RewardResultCount
        {
            get {
				return Inventory.Instance.GetItemCount( m_rewardItemID ) + m_rewardItemCount; }
        }
        
        public long RewardKeyCount
        {
            get { return m_rewardKeyCount; }
        }

        /// <summary>
        /// Recounts from mission states instead of trusting the running counter; for example,
        /// states COMPLETE, IN_PROGRESS and COMPLETE give 2.
        /// </summary>
        internal void UpdateCompleteCount()
        {
            m_completeCount = 0;
            for (int i = 0; i < MISSION_COUNT_PER_SET; ++i)
            {
                if (m_missionList[i].State == Mission.STATE_TYPE.COMPLETE)
                {
                    ++m_completeCount;
                }
            }
        }

        /// <summary>
        /// Puts each mission back in progress with zero progress and clears the counter.
        /// </summary>
        internal void Activate()
        {
            m_completeCount = 0;
            for (int i = 0; i < MISSION_COUNT_PER_SET; ++i)
            {
                m_missionList[i].UpdateState(0, Mission.STATE_TYPE.IN_PROGRESS);
            }
        }

        /// <summary>
        /// Missions not in progress are ignored, so skipping the same mission twice counts it only
        /// once.
        /// </summary>
        internal void ForceSkipMission(int _index)
        {
            Mission mission = m_missionList[_index];

            if(mission.State == Mission.STATE_TYPE.IN_PROGRESS)
            {
                // Marks the mission complete at its target count, then reports progress and
                // completion the same way a normal event would.
                mission.UpdateState(mission.CompleteCount, Mission.STATE_TYPE.COMPLETE);
                MissionManager.Instance.HandleMissionProgress(this, mission, mission.CompleteCount);
                MissionManager.Instance.HandleMissionComplete(this, mission);
                ++m_completeCount;
                // If this skip finishes the set, for example 2 already done plus this one equals
                // 3, the set-complete handler runs and no save is made here.
                if(Count == CompleteCount)
                {
                    MissionManager.Instance.HandleMissionSetComplete(this);
                }
                else
                {
                    MissionManager.Instance.Save();
                }
            }
        }

        /// <summary>
        /// Only missions in progress are updated. A nonzero value from Mission.OnProgressEvent
        /// means something changed, and only then is a save or set completion triggered.
        /// </summary>
        internal void OnProgressEvent(int _eventType, int _itemID, long _count, int _resetEventType = 0)
        {
            bool isSave = false;

            for (int i = 0; i < MISSION_COUNT_PER_SET; ++i)
            {
                if(m_missionList[i].State == Mission.STATE_TYPE.IN_PROGRESS)
                {
                    long progressValue = m_missionList[i].OnProgressEvent(_eventType, _itemID, _count, _resetEventType);
                    if (0 != progressValue)
                    {
                        isSave = true;
                        MissionManager.Instance.HandleMissionProgress(this, m_missionList[i], progressValue);
                        // State is checked after the update, so a mission that reaches its target
                        // on this event is counted here exactly once.
                        if (m_missionList[i].State == Mission.STATE_TYPE.COMPLETE)
                        {
                            MissionManager.Instance.HandleMissionComplete(this, m_missionList[i]);
                            ++m_completeCount;
                        }
                    }
                }
            }

            if (isSave)
            {
                if(Count == CompleteCount)
                {
                    MissionManager.Instance.HandleMissionSetComplete(this);
                }
                else
                {
                    MissionManager.Instance.Save();
                }
            }
        }

        /// <summary>
        /// Goes through all three missions whatever their state. Any nonzero change is reported,
        /// and one save is made for the whole batch.
        /// </summary>
        internal void OnResetEvent(int _resetEventType)
        {
            bool isSave = false;
            for (int i = 0; i < MISSION_COUNT_PER_SET; ++i)
            {
                long progressValue = m_missionList[i].OnResetEvent(_resetEventType);
                if (0 != progressValue)
                {
                    isSave = true;
                    MissionManager.Instance.HandleMissionProgress(this, m_missionList[i], progressValue);
                }
            }

            if (isSave) MissionManager.Instance.Save();
        }

        /// <summary>
        /// Same pattern as OnResetEvent, but missions are matched by event type and item ID;
        /// completion counts are not touched.
        /// </summary>
        internal void ResetProgressByEventType(int _eventTypeID, int _itemID)
        {
            bool isSave = false;
            for (int i = 0; i < MISSION_COUNT_PER_SET; ++i)
            {
                long progressValue = m_missionList[i].ResetProgressByEventType(_eventTypeID, _itemID);
                if (0 != progressValue)
                {
                    isSave = true;
                    MissionManager.Instance.HandleMissionProgress(this, m_missionList[i], progressValue);
                }
            }

            if (isSave) MissionManager.Instance.Save();
        }
    }
}
