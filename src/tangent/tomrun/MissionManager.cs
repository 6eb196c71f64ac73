/*
 * Holds the player's current mission set and routes game events into it. A data manager hands over
 * the full set list through OnDataLoadComplete, which restores the saved set. After that,
 * OnProgressEvent, OnResetEvent and ResetProgressByEventType forward to the current set, which
 * reports back through the internal Handle methods that raise the public events. Finishing a set
 * pays its reward, moves to the next index (built on demand past the end of the list), activates
 * it and saves. SkipMission spends coin or peanut items, or shows a reward ad, to force a mission
 * done.
 */
using System;
using tangent.tomrun.data;

namespace tangent.tomrun {
public class MissionManager {
    private static MissionManager s_objSingleton = null;
    public delegate void OnMissionProgressDelegate( MissionSet _missionSet, Mission _mission, long _progressCount );
    public delegate void OnMissionCompleteDelegate( MissionSet _missionSet, Mission _mission );
    public delegate void OnMissionSetCompleteDelegate( MissionSet _missionSet );
    public delegate void OnNewMissionSetDelegate( MissionSet _missionSet );

    public event OnMissionProgressDelegate OnMissionProgress;
    public event OnMissionCompleteDelegate OnMissionComplete;
    public event OnMissionSetCompleteDelegate OnMissionSetComplete;
    public event OnNewMissionSetDelegate OnNewMissionSet;

    private MissionSerializer m_serializer = new MissionSerializer();
    private MissionSet m_currentMissionSet = null;
    private MissionSet[] m_missionSetList = null;
    /// <summary>
    /// Index of the first set in the repeating block GetMissionSet uses once the list runs out; it
    /// is set together with the list in OnDataLoadComplete.
    /// </summary>
    private int m_nMissionSetRoundBaseIndex;

	public static MissionManager Instance
	{
		get 
		{
			if( s_objSingleton == null )
			{
				s_objSingleton = new MissionManager();
			}
			return s_objSingleton;
		}
	}

    public MissionSet CurrentMissionSet
    {
        get { return m_currentMissionSet; }
    }

    public int CurrentMissionSetNumber
    {
        get 
        {
            if( m_currentMissionSet != null )
            {
                // Index is zero-based, so the shown number is one higher; before any set is loaded
                // the result is 1, the same as for set 0.
                return m_currentMissionSet.Index + 1;
            }
            return 1;
        }
    }

    public void OnProgressEvent( int _eventType, int _itemID, long _count, int _resetEventType=0 )
    {
        if( m_currentMissionSet != null )
        {
            m_currentMissionSet.OnProgressEvent( _eventType, _itemID, _count, _resetEventType );
        }
    }

    public void OnResetEvent( int _resetEventType )
    {
        // Zero means no reset event, matching the default _resetEventType of OnProgressEvent, so
        // it is never forwarded.
        if( _resetEventType != 0 && m_currentMissionSet != null )
        {
            m_currentMissionSet.OnResetEvent( _resetEventType );
        }
    }

    public void ResetProgressByEventType( int _eventTypeID, int _itemID )
    {
        if( m_currentMissionSet != null )
        {
            m_currentMissionSet.ResetProgressByEventType( _eventTypeID, _itemID );
        }
    }

    public BUY_RESULT_TYPE SkipMission( Mission _mission, Action callBack = null)
    {
        // The mission must belong to the current set at its own Index and still be IN_PROGRESS, so
        // a stale mission from an earlier set is rejected.
        if( m_currentMissionSet == null|| _mission == null || m_currentMissionSet.MissionList[_mission.Index] != _mission || _mission.State != tangent.gamelib.usertask.UserTask.STATE_TYPE.IN_PROGRESS )
        {
            return BUY_RESULT_TYPE.FAIL_INVALID_ARGUMENT;
        }

        int priceValue = _mission.SkipPrice;
        switch (_mission.eSkipType) 
        {
        case Mission.SkipType.COIN:
            // When ConsumeItem returns false, ForceSkipMission is not called, so the mission stays
            // as it was.
            if( tomrun.item.Inventory.Instance.ConsumeItem( tomrun.item.ITEM_PREDEFINED_ID.COIN, priceValue ) )
            {
                m_currentMissionSet.ForceSkipMission( _mission.Index );
                return BUY_RESULT_TYPE.SUCCESS;
            }
            else
            {
                return BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_COIN;
            }
        case Mission.SkipType.DIA:
			// The DIA skip is paid in PEANUT items, the same item used for a set's key reward, and
			// a shortfall reports FAIL_NOT_ENOUGH_KEY.
			if( tomrun.item.Inventory.Instance.ConsumeItem( tomrun.item.ITEM_PREDEFINED_ID.PEANUT, priceValue ) )
            {
                m_currentMissionSet.ForceSkipMission( _mission.Index );
                return BUY_RESULT_TYPE.SUCCESS;
            }
            else
            {
                return BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_KEY;
            }
        case Mission.SkipType.ADS:
            MissionSet missionSet = m_currentMissionSet;
            tomrun.ui.UIManager.Instance.ShowAdRewardVideo((isSuccess) => {
                if (isSuccess) {
                    // Runs when the ad finishes: the mission's own set is skipped, which ignores a
                    // mission that has finished meanwhile.
                    missionSet.ForceSkipMission(_mission.Index);
                    if (callBack != null) {
                        callBack();
                    }
                }
            },true);
            break;
        };

        // Reached by the ADS case as well as by any unlisted skip type, so for ads this result
        // returns at once and success is signalled only through callBack.
        return BUY_RESULT_TYPE.FAIL_INVALID_ARGUMENT;
    }

    internal void OnDataLoadComplete( MissionSet[] _missionSetList, int nMissionSetRoundBaseIndex )
    {
        m_missionSetList = _missionSetList;
        m_nMissionSetRoundBaseIndex = nMissionSetRoundBaseIndex;
        // The list and base index must be stored first, because the serializer's load calls back
        // into GetMissionSet on this instance to rebuild the saved set.
        m_currentMissionSet = m_serializer.Load( m_missionSetList );
    }

    internal void HandleMissionProgress( MissionSet _missionSet, Mission _mission, long _progressCount )
    {
        if( OnMissionProgress != null )
        {
            OnMissionProgress( _missionSet, _mission, _progressCount );
        }
    }

    internal void HandleMissionComplete( MissionSet _missionSet, Mission _mission )
    {
        if( OnMissionComplete != null )
        {
            OnMissionComplete( _missionSet, _mission );
        }
        UserTaskManager.Instance.OnCompleteSubMission();
    }

    internal void HandleMissionSetComplete( MissionSet _missionSet )
    {
        if( OnMissionSetComplete != null )
        {
            OnMissionSetComplete( _missionSet );
        }

        // The reward is paid before moving on, with RewardKeyCount granted as PEANUT items.
        tomrun.item.Inventory.Instance.AddItem( _missionSet.RewardItemID, _missionSet.RewardItemCount );
        tomrun.item.Inventory.Instance.AddItem( tomrun.item.ITEM_PREDEFINED_ID.PEANUT, _missionSet.RewardKeyCount );

        m_currentMissionSet = GetMissionSet( _missionSet.Index + 1 );
        // Activate runs before Save, so the stored record holds the new set's starting progress
        // rather than the finished set's.
        m_currentMissionSet.Activate();
        Save();

        if( OnNewMissionSet != null )
        {
            OnNewMissionSet( m_currentMissionSet );
        }
    }

    public MissionSet GetMissionSet( int nMissionSetIndex )
    {
        MissionSet resultMissionSet = null;
        if( nMissionSetIndex < m_missionSetList.Length )
        {
            resultMissionSet = m_missionSetList[nMissionSetIndex];
        }
        else
        {
            // Past the end of the list, the sets from the round base onward repeat. With 10 sets
            // and a base of 6, index 12 gives surplus 2, a round of 4 sets, 2 % 4 = 2 and template
            // set 8. Index 15 gives 5 % 4 = 1 and set 7. A new MissionSet is built from the
            // template with the requested index, so each such call returns a fresh object.
            int nSurplusMissionSetIndex = nMissionSetIndex - m_missionSetList.Length;
            int nRoundMissionSetCount = m_missionSetList.Length - m_nMissionSetRoundBaseIndex;
            int nCorrespondMissionSetIndex = nSurplusMissionSetIndex % nRoundMissionSetCount;
            MissionSet correspondMissionSet = m_missionSetList[m_nMissionSetRoundBaseIndex + nCorrespondMissionSetIndex];
            resultMissionSet = new MissionSet( correspondMissionSet, nMissionSetIndex );
        }
        return resultMissionSet;
    }

    internal void Save()
    {
        if( m_currentMissionSet != null )
        {
            m_serializer.Save( m_currentMissionSet );
        }
    }

}
}
