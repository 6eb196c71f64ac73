/*
 * Turns three loaded tables (mission sets, missions and display strings) into an array of
 * MissionSet objects and hands it to MissionManager. Each setter stores its table and tries to
 * build. The build does nothing until all three tables are present, so they may arrive in any
 * order. After handing off, the static instance is cleared, so the next Instance access starts
 * with empty tables.
 */
using System;
using System.Collections.Generic;

namespace tangent.tomrun.data {
public class MissoinDataManager {
    private static MissoinDataManager s_objSingleton = null;
    private List<MissionSetData> m_missionSetDataList = null;
    private List<MissionData> m_missionDataList = null;
    private List<DisplayStringCSV> m_missionStringDataList = null;

	public static MissoinDataManager Instance
	{
		get 
		{
			if( s_objSingleton == null )
			{
				s_objSingleton = new MissoinDataManager();
			}
			return s_objSingleton;
		}
	}

    public MissoinDataManager()
    {
    }

    public void SetMissionSetData( List<MissionSetData> _missionSetDataList )
    {
        m_missionSetDataList = _missionSetDataList;
        BuildMissionSetList();
    }

    public void SetMissionData( List<MissionData> _missionDataList )
    {
        m_missionDataList = _missionDataList;
        BuildMissionSetList();
    }

    public void SetMissionStringData( List<DisplayStringCSV> _missionStringDataList )
    {
        m_missionStringDataList = _missionStringDataList;
        BuildMissionSetList();
    }

    private void BuildMissionSetList()
    {
        if( m_missionSetDataList == null ||
            m_missionDataList == null ||
            m_missionStringDataList == null )
        {
            return;
        }

        List<List<Mission>> tempMissionListList = new List<List<Mission>>();
        for( int i=0; i<m_missionSetDataList.Count; i++ )
        {
            tempMissionListList.Add( new List<Mission>() );
        }
        
        foreach( MissionData data in m_missionDataList )
        {
            // Event and skip types are read by name, and Enum.Parse throws on a name the enums
            // lack.
            int nEventType = (int)(USERTASK_EVENT_TYPE)Enum.Parse( typeof(USERTASK_EVENT_TYPE), data.EventType );
            Mission.SkipType eSkipType = (Mission.SkipType)Enum.Parse( typeof(Mission.SkipType), data.SkipType );
            Mission mission = new Mission( 
                data.Index, 
                data.CompleteCount, 
                nEventType, 
                UserTaskManager.ParseTargetItemIdList( data.TargetItemIDList ),
                UserTaskManager.GetProgressTypeForEvent(nEventType),
                UserTaskManager.GetResetEventTypeIDList( data.ResetEventType ),
                data.SkipPrice,
                eSkipType
            );
            // Missions are grouped by SetIndex, which must fall within the number of set rows.
            tempMissionListList[data.SetIndex].Add( mission );
        }

        MissionSet[] tempMissionSetArray = new MissionSet[m_missionSetDataList.Count];
        int nBaseMissionSetIndex = -1;
        foreach( MissionSetData data in m_missionSetDataList )
        {
            List<Mission> tempList = tempMissionListList[data.SetIndex];
            Mission[] tempMissionArray = new Mission[tempList.Count];
            foreach( Mission mission in tempList )
            {
                // Missions are placed by their own Index, so each set's indices must run from 0 to
                // its count minus one; a repeated index overwrites the earlier mission.
                tempMissionArray[mission.Index] = mission;
            }

            MissionSet missionSet = new MissionSet( data, tempMissionArray );
            tempMissionSetArray[missionSet.Index] = missionSet;

            if( data.RoundBase == 1 )
            {
                // The round base is the SetIndex of the last row flagged 1, or -1 if no row is
                // flagged; GetMissionSet repeats sets from it.
                nBaseMissionSetIndex = data.SetIndex;
            }
        }

        char[] charArray = new char[]{'_'};
        SUPPORTED_LANGUAGE_TYPE eLanguage = (SUPPORTED_LANGUAGE_TYPE)Enum.Parse( typeof(SUPPORTED_LANGUAGE_TYPE), tangent.gamelib.localization.LocalizationManager.Instance.Language);
        foreach( DisplayStringCSV data in m_missionStringDataList )
        {
            // String IDs take the form set_mission; for example, "3_1" sets the text of mission 1
            // in set 3 in the current language.
            string[] stringArray = data.ID.Split(charArray, StringSplitOptions.RemoveEmptyEntries);
            int nSetIndex = Convert.ToInt32(stringArray[0]);
            int nMissionIndex = Convert.ToInt32(stringArray[1]);
            tempMissionSetArray[nSetIndex].MissionList[nMissionIndex].DisplayString = data.GetStringByLanguage(eLanguage);
        }

        MissionManager.Instance.OnDataLoadComplete( tempMissionSetArray, nBaseMissionSetIndex );
        s_objSingleton = null;
    }
}
}
