/*
 * Keeps the player's persistent profile: a user ID, the chosen character, costume, vehicle and dog
 * toy, and the top score, each in its own PlayerPrefs wrapper under a fixed key. The single
 * instance is built on first access, and at that point any stored selection the inventories do not
 * report as owned falls back to 0. Change methods store the new value and then raise the matching
 * event. SetMyTopScore stores only higher scores and informs UserTaskManager.
 */
using System.IO;

using UnityEngine;

using tangent.tomrun.item;
using tangent.tomrun.data;

namespace tangent.tomrun {
public class MyInfo {
    private static MyInfo s_objSingleton = null;
    public delegate void OnCharacterChanged();
    public event OnCharacterChanged	    m_onCharacterChanged = null;
    public delegate void OnVehicleChanged();
    public event OnVehicleChanged	    m_onVehicleChanged = null;
    public delegate void OnToyChanged();
    public event OnToyChanged	    m_onToyChanged = null;

    private PlayerPrefsString	m_ppsUserID = null;
    private PlayerPrefsInteger	m_ppnCurrentCharacterID = null;
    private PlayerPrefsInteger  m_ppnCurrentCostumeID = null;
    private PlayerPrefsInteger	m_ppnCurrentVehicleID = null;
    private VehicleState        m_objCurrentVehicleState = null;
    private PlayerPrefsLong	    m_pplMyTopScore = null;
    private PlayerPrefsInteger	m_ppnCurrentDogtoyID = null;

	private MyInfo()
	{
        // CreateUserId is evaluated as the default argument on every construction, so the Android
        // calls run even when an ID is already stored.
        m_ppsUserID             = PlayerPrefsString.Create( "UserID", CreateUserId() );
        m_ppnCurrentCharacterID = PlayerPrefsInteger.Create( "CharacterID", 0 );
        m_ppnCurrentCostumeID   = PlayerPrefsInteger.Create( "CostumeID", 0 );
        m_ppnCurrentVehicleID   = PlayerPrefsInteger.Create( "VehicleID", 0 );
        m_pplMyTopScore         = PlayerPrefsLong.Create( "MyTopScore", 0 );
        m_ppnCurrentDogtoyID = PlayerPrefsInteger.Create( "EquipBoneID", (int)ITEM_PREDEFINED_ID.DT_BONE1 );
        
        // Character and costume are reset together, since the ownership check depends on both IDs.
        if( !CharacterInventory.Instance.HasCostume( m_ppnCurrentCharacterID.Value, m_ppnCurrentCostumeID.Value ) )
        {
            m_ppnCurrentCharacterID.SetValue( 0 );
            m_ppnCurrentCostumeID.SetValue( 0 );
        }

        if( !VehicleInventory.Instance.HasVehicle( m_ppnCurrentVehicleID.Value ) )
        {
            m_ppnCurrentVehicleID.SetValue( 0 );
        }
	}

	public static MyInfo Instance
	{
		get 
		{
			if( s_objSingleton == null )
			{
				s_objSingleton = new MyInfo();
			}
			return s_objSingleton;
		}
	}

    public string UserID
    {
        get { return m_ppsUserID.Value; }
    }

    public int CurrentCharacterID
    {
        get { return m_ppnCurrentCharacterID.Value; }
    }

    public int CurrentCostumeID
    {
        get { return m_ppnCurrentCostumeID.Value; }
    }

    public int CurrentVehicleID
    {
        get { return m_ppnCurrentVehicleID.Value; }
    }

    public VehicleState CurrentVehicleState
    {
        get 
        { 
            if( m_objCurrentVehicleState == null )
            {
                // Fetched lazily and cached. ChangeVehicle replaces the cache, so the state
                // returned always matches the stored vehicle ID.
                m_objCurrentVehicleState = VehicleInventory.Instance.GetVehicleState( m_ppnCurrentVehicleID.Value );
            }
            return m_objCurrentVehicleState;
        }
    }

    public long MyTopScore
    {
        get { return m_pplMyTopScore.Value; }
    }

    public int CurrentDogtoyID
    {
        get { return m_ppnCurrentDogtoyID.Value; }
    }

    public void ChangeCharacterDefault()
    {
        ChangeCharacter( 0, 0 );
    }

    public void ChangeCharacter( int nCharacterID, int nCostumeID )
    {
        // No ownership check is made here; the IDs are stored as given, and listeners run after
        // both are written.
        m_ppnCurrentCharacterID.SetValue( nCharacterID );
        m_ppnCurrentCostumeID.SetValue( nCostumeID );

        if( m_onCharacterChanged != null )
        {
            m_onCharacterChanged();
        }
    }

    public void ChangeVehicle( int nVehicleID )
    {
        m_ppnCurrentVehicleID.SetValue( nVehicleID );
        m_objCurrentVehicleState = VehicleInventory.Instance.GetVehicleState( m_ppnCurrentVehicleID.Value );

        if( m_onVehicleChanged != null )
        {
            m_onVehicleChanged();
        }
    }

    public void ChangeDogtoy( int nDogtoyID )
    {
        m_ppnCurrentDogtoyID.SetValue( nDogtoyID );
        if( m_onToyChanged != null )
        {
            m_onToyChanged();
        }
    }

    public bool SetMyTopScore( long lScore )
    {
        // The comparison is strictly greater: a score equal to the stored one returns false and
        // does not notify UserTaskManager.
        if( MyTopScore < lScore )
        {
            m_pplMyTopScore.SetValue( lScore );
            UserTaskManager.Instance.OnBreakMyTopScore();
            return true;
        }
        return false;
    }

    private const string SK = "YOUR_SECRET_KEY";
    private string CreateUserId()
    {
        string androidId = string.Empty;
        // Reads the Android Secure setting android_id through the current Unity activity's content
        // resolver and keeps its last 12 characters.
        AndroidJavaClass clazz = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = clazz.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject contentResolver = activity.Call<AndroidJavaObject>("getContentResolver");
         
        AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
        androidId = secure.CallStatic<string>("getString", contentResolver, "android_id");
        return androidId.Substring(androidId.Length - 12);
    }
}
}
