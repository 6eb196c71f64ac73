/*
 * Persists the current mission set's position and progress in one PlayerPrefsString entry keyed
 * MissionProgress, and rebuilds that set from it at startup. Save writes a version tag followed by
 * the set index and three progress values. Load reads the tag and hands the rest to the version 1
 * parser, which asks MissionManager for the set and restores each mission's state.
 */
using System;

using tangent.gamelib.usertask;
using tangent.tomrun.data;

namespace tangent.tomrun {
internal class MissionSerializer {
    /// <summary>
    /// Stored in place of the progress count for a completed mission, so on load that mission is
    /// marked complete whatever its CompleteCount is.
    /// </summary>
    private const int PROGRESS_COUNT_VALUE_FOR_COMPLTET = -1;
    private const string SAVE_TEMPLATE = "{0},{1}";
    private const int CURRENT_VERSION = 1;
    private PlayerPrefsString m_ppsSaveData = PlayerPrefsString.Create( "MissionProgress", string.Empty );
    private const string SAVE_FORMAT_TEMPLATE_VERSION_1 = "{0},{1},{2},{3}";

    internal void Save( MissionSet _currentMissionSet )
    {
        // Only the first three missions are written. For set 4 with the first mission complete and
        // the others at 3 and 0, the stored string becomes "1,4,-1,3,0".
        string saveString = string.Format(
            SAVE_FORMAT_TEMPLATE_VERSION_1,
            _currentMissionSet.Index,
            _currentMissionSet.MissionList[0].IsComplete ? PROGRESS_COUNT_VALUE_FOR_COMPLTET : _currentMissionSet.MissionList[0].ProgressCount,
            _currentMissionSet.MissionList[1].IsComplete ? PROGRESS_COUNT_VALUE_FOR_COMPLTET : _currentMissionSet.MissionList[1].ProgressCount,
            _currentMissionSet.MissionList[2].IsComplete ? PROGRESS_COUNT_VALUE_FOR_COMPLTET : _currentMissionSet.MissionList[2].ProgressCount
        );
        m_ppsSaveData.SetValue( string.Format( SAVE_TEMPLATE, CURRENT_VERSION, saveString ) );
    }

    internal MissionSet Load( MissionSet[] _missionSetList )
    {
        MissionSet currentMissionSet = null;

        string strSavedData = m_ppsSaveData.Value;
        bool hasData = strSavedData != null && strSavedData.Length > 0;
        if( !hasData )
        {
            currentMissionSet = _missionSetList[0];
            currentMissionSet.Activate();
        }
        else
        {
            // The version is everything before the first comma, and a version other than 1 leaves
            // the result null. Without saved data the first set is activated, whereas a restored
            // set only has its mission states updated.
            int separatorIndex = strSavedData.IndexOf(",");
            int version = Convert.ToInt32(strSavedData.Substring( 0, separatorIndex ));
            string payload = strSavedData.Substring( separatorIndex+1 );
            if( version == 1 )
            {
                currentMissionSet = Load_Version_1( payload, _missionSetList );
            }
        }
        return currentMissionSet;
    }

    private MissionSet Load_Version_1( string _savedPayload, MissionSet[] _missionSetList )
    {
        char[] separator = new char[]{','};
        string[] savedStringArray = _savedPayload.Split(separator, StringSplitOptions.RemoveEmptyEntries);
        int nCurrentMissionSetIndex = Convert.ToInt32(savedStringArray[0]);
        long[] progressArray = new long[3];
        for( int i=0; i<3; i++ )
        {
            progressArray[i] = Convert.ToInt64(savedStringArray[i+1]);
        }

        MissionSet missionSet = MissionManager.Instance.GetMissionSet( nCurrentMissionSetIndex );
        int nOverProgressedMissionCount = 0;// 진행도가 초과된 미션의 갯수
        Mission[] missionList = missionSet.MissionList;
        for( int i=0; i<missionList.Length; i++ )
        {
            Mission mission = missionList[i];
            UserTask.STATE_TYPE eState = UserTask.STATE_TYPE.IN_PROGRESS;
            long lProgressCount = progressArray[i];
            // A saved count at or above CompleteCount is clamped to it and marked complete; for
            // example, 12 against a CompleteCount of 10 restores as 10, COMPLETE.
            if( lProgressCount == PROGRESS_COUNT_VALUE_FOR_COMPLTET || lProgressCount >= mission.CompleteCount )
            {
                lProgressCount = mission.CompleteCount;
                eState = UserTask.STATE_TYPE.COMPLETE;
                nOverProgressedMissionCount++;
            }

            mission.UpdateState( lProgressCount, eState );
        }

        missionSet.UpdateCompleteCount();
        return missionSet;
    }
}
}
