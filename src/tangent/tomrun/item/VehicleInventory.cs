/*
 * Keeps the player's owned vehicles and each vehicle's three option slots in memory, and mirrors
 * them as one JSON string stored under the "VehicleList" preference. VehicleInventory is reached
 * through a lazily built static Instance. Its constructor seeds vehicle 0 with default options,
 * uses that list as the preference's default value, then loads the saved JSON and applies each
 * entry onto a VehicleState. AddVehicle with bAddNew, AddVehicleOption and SetVehicleOptionActive
 * each rewrite the whole JSON from the dictionary. VehicleState holds per-vehicle ownership and
 * activation flags, and lazily pulls its VehicleData to refresh prefab file names when options
 * change.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;

using tangent.tomrun.data;

namespace tangent.tomrun.item
{
    /* PlayerPrefs
     "VehicleList"	//	VehicleItemListJsonObj
    */
    public class VehicleInventory
    {
        #region [[ 변수 ]]

        /// <summary>
        /// Shared instance, null until the first Instance access and again after DataClear.
        /// </summary>
        private static VehicleInventory s_objSingleton;

        /// <summary>
        /// Keyed by vehicle ID. AddVehicle reuses a stored state for a known ID instead of
        /// replacing it; the constructor is the one place that overwrites an entry.
        /// </summary>
        private Dictionary<int, VehicleState> m_vehicleList = new Dictionary<int, VehicleState>();

        /// <summary>
        /// Created in the constructor before loading, so every SetValue call relies on construction
        /// having finished.
        /// </summary>
        PlayerPrefsString m_ppstrVehicleList = null;

        #endregion//[[ 변수 ]]


        #region [[ jsonObj class ]]

        /// <summary>
        /// Shape of one saved vehicle. optPList and optAList hold 0/1 flags per option index,
        /// written by CreateVehicleListJsonString and read back by VehicleState.InitFromPlayerPref.
        /// </summary>
        public class VehicleItemJsonObj
        {
            public int ID { get; set; }
            public List<int> optPList { get; set; }   // 옵션 윙 포섹(Possession) 또는 얻기 by 2018_03_15

            public List<int> optAList { get; set; }   // 옵션 윙 활성화에 관한 여부를 가진다.
        }

        public class VehicleItemListJsonObj
        {
            public List<VehicleItemJsonObj> VehicleList { get; set; }
        }

        #endregion//[[ jsonObj class ]]


        #region [[ Public 함수 ]]


        // 생성자.
        public VehicleInventory()
        {
            // 가장 초기의 것을 생성해 주고,
            AddVehicle(0, false);

            // 그것에 대한 처리를 해주고,
            VehicleState state = new VehicleState(0);
            // The freshly initialized state is stored under ID 0, replacing the one AddVehicle
            // created. The dictionary then holds exactly one default entry before it is
            // serialized.
            state.Init();
            m_vehicleList[state.VehicleID] = state;

            // 현재 것을 Json 문자열로 바꿔주고,
            string strVehicleList = CreateVehicleListJsonString();

            // 현재 목록을 기본값으로 PlayerPrefs 문자열을 만든다.
            m_ppstrVehicleList = PlayerPrefsString.Create("VehicleList", strVehicleList);

            // 로드 해준다.
            LoadFromPlayerPrefs();
        }


        public void DataClear()
        {
            // The next Instance access builds a new inventory and reloads from preferences.
            Event_OnObtainWing = null;
            // Both events are static and outlive any instance, so subscribers are detached here
            // together with the singleton.
            Event_OnLoseWing = null;
            s_objSingleton = null;
        }

        public bool HasVehicle(int _vehicleID)
        {
            return m_vehicleList.ContainsKey(_vehicleID);
        }

        /// <summary>
        /// TryGetValue leaves the out value null for an unknown ID, so callers receive null rather
        /// than an exception.
        /// </summary>
        public VehicleState GetVehicleState(int _vehicleID)
        {
            VehicleState state = null;
            m_vehicleList.TryGetValue(_vehicleID, out state);

            return state;
        }

        public int[] GetVehicleIDList()
        {
            int[] _idList = new int[m_vehicleList.Keys.Count];
            m_vehicleList.Keys.CopyTo(_idList, 0);

            return _idList;
        }

        public VehicleState[] GetVehicleStateList()
        {
            // Sized from the key count, which equals the value count. While the dictionary is
            // unchanged, Keys and Values enumerate in the same order, so index i here matches
            // index i of GetVehicleIDList.
            VehicleState[] _stateList = new VehicleState[m_vehicleList.Keys.Count];
            m_vehicleList.Values.CopyTo(_stateList, 0);

            return _stateList;
        }

        /// <summary>
        /// Gets or creates the state for the ID. bAddNew decides whether the full list is saved and
        /// Event_OnObtainWing raised; bReadd is only forwarded to subscribers. Both happen even for
        /// an ID already owned, which re-saves and re-notifies without touching its options.
        /// </summary>
        public VehicleState AddVehicle(int _vehicleID, bool bAddNew = true, bool bReadd = false)
        {
            VehicleState _state = GetVehicleState(_vehicleID);
            if (_state == null)
            {   // 없으면 새로 만들어 목록에 넣는다.
                _state = new VehicleState(_vehicleID);
                m_vehicleList[_vehicleID] = _state;
                // A new vehicle starts owning and activating option 0 only.
                _state.Init();
            }

            if (bAddNew == true)
            {
                // Saved before the event is raised, so a handler reading the stored list already
                // finds the vehicle.
                m_ppstrVehicleList.SetValue(CreateVehicleListJsonString());

                if ( Event_OnObtainWing != null ) Event_OnObtainWing(_vehicleID, bReadd);
            }

            return _state;
        }

        /// <summary>
        /// An unknown ID or an out-of-range index changes nothing, but the list is still rewritten
        /// to preferences.
        /// </summary>
        public void AddVehicleOption(int _vehicleID, int _optionIndex)
        {
            VehicleState _state = GetVehicleState(_vehicleID);
            if (_state != null)
            {
                _state.AddOption(_optionIndex);
            }

            m_ppstrVehicleList.SetValue(CreateVehicleListJsonString());
        }

        /// <summary>
        /// Activation can be set on an unowned option. It still serializes as 0, because
        /// IsOptionActivated also requires ownership.
        /// </summary>
        public void SetVehicleOptionActive(int _vehicleID, int _optionIndex, bool _isActive)
        {
            VehicleState _state = GetVehicleState(_vehicleID);
            if (_state != null)
            {
                _state.SetOptionActive(_optionIndex, _isActive);
            }

            m_ppstrVehicleList.SetValue(CreateVehicleListJsonString());
        }


        #endregion//[[ Public 함수 ]]


        #region [[ Static 변수, 함수 ]]


        // 싱글톤 인스턴스.
        public static VehicleInventory Instance
        {
            get 
            {
                if (s_objSingleton == null)
                {   // 일단 하나는 보유하고 있어야 한다.
                    // Construction reads the saved preference, so the first Instance access is
                    // when saved vehicles are loaded.
                    s_objSingleton = new VehicleInventory();
                }

                return s_objSingleton; 
            }
        }


        #endregion//[[ Static 변수, 함수 ]]


        #region [[ Private 함수 ]]


        // 제이슨 문자열 파일로 부터 셋팅해 주는 함수 by 2018_03_15
        private void LoadFromPlayerPrefs()
        {
            //   아래와 같을 때 문자열이 들어와있다고만 가정하고 진행한다 by 2018_03_15
            //   "{\"VehicleList\":[{\"ID\":0,\"optPList\":[1,0,0],\"optAList\":[1,0,0]},
            //   {\"ID\":2,\"optPList\":[1,0,0],\"optAList\":[1,0,0]},
            //   {\"ID\":4,\"optPList\":[1,0,0],\"optAList\":[1,0,0]}]}",

            string strVehicleList = m_ppstrVehicleList.Value;

            // LitJson maps the properties VehicleList, ID, optPList and optAList by name onto the
            // nested objects.
            VehicleItemListJsonObj jsonObj = JsonMapper.ToObject<VehicleItemListJsonObj>(strVehicleList);

            // AddVehicle builds each state through Init; the saved options are applied over it.
            foreach (VehicleItemJsonObj jsonItem in jsonObj.VehicleList)
            {
                // With bAddNew false, loading neither saves nor raises events. For an ID already
                // present, such as 0, the existing state is reused and overwritten by the saved
                // flags. A duplicate ID in the JSON is applied twice, so the later entry's flags
                // overwrite the earlier ones.
                AddVehicle(jsonItem.ID, false).InitFromPlayerPref(jsonItem);
            }
        }


        private string CreateVehicleListJsonString()
        {
            //   아래와 같은 문자열을 만들어 낸다.

            //   "{\"VehicleList\":[{\"ID\":0,\"optPList\":[1,0,0],\"optAList\":[1,0,0]},
            //   {\"ID\":2,\"optPList\":[1,0,0],\"optAList\":[1,0,0]},
            //   {\"ID\":4,\"optPList\":[1,0,0],\"optAList\":[1,0,0]}]}",


            StringBuilder sb = new StringBuilder();
            JsonWriter jsonWriter = new JsonWriter(sb);

            jsonWriter.WriteObjectStart();
            jsonWriter.WritePropertyName("VehicleList");

            jsonWriter.WriteArrayStart();

            // Entry order in the JSON follows dictionary enumeration, not ID order.
            foreach (int ID in m_vehicleList.Keys)
            {
                VehicleState state = GetVehicleState(ID);

                if (state == null)
                {
                    continue;
                }
                else
                {
                    jsonWriter.WriteObjectStart();

                    jsonWriter.WritePropertyName("ID");
                    jsonWriter.Write(state.VehicleID);


                    jsonWriter.WritePropertyName("optPList");
                    jsonWriter.WriteArrayStart();
                    // Each array always gets MAX_OPTION_COUNT entries, one 0/1 per option index.
                    for (int i = 0; i < VehicleState.MAX_OPTION_COUNT; i++)
                    {
                        if (state.HasOption(i) == true)
                        {
                            jsonWriter.Write(1);
                        }
                        else
                        {
                            jsonWriter.Write(0);
                        }
                    }
                    jsonWriter.WriteArrayEnd();


                    jsonWriter.WritePropertyName("optAList");
                    jsonWriter.WriteArrayStart();
                    for (int i = 0; i < VehicleState.MAX_OPTION_COUNT; i++)
                    {
                        // Example: possession [T,F,T] with activation [T,T,F] writes optPList
                        // [1,0,1] and optAList [1,0,0]. Index 1 is active but unowned, so it
                        // writes 0.
                        if (state.IsOptionActivated(i) == true)
                        {
                            jsonWriter.Write(1);
                        }
                        else
                        {
                            jsonWriter.Write(0);
                        }
                    }
                    jsonWriter.WriteArrayEnd();

                    jsonWriter.WriteObjectEnd();
                }                
            }

            jsonWriter.WriteArrayEnd();
            jsonWriter.WriteObjectEnd();

            return sb.ToString();
        }


        #endregion//[[ Private 함수 ]]


        #region [[ 이벤트 처리 ]]

        public delegate void ON_OBTAIN_WING(int nWingID, bool bReadd);   // 윙 획득

        /// <summary>
        /// Raised from AddVehicle when bAddNew is true. Being static, subscriptions stay attached
        /// across instances until DataClear.
        /// </summary>
        public static event ON_OBTAIN_WING Event_OnObtainWing;

        public delegate void ON_LOSE_WING(int nWingID);     // 윙 잃음

        public static event ON_LOSE_WING Event_OnLoseWing;

        #endregion//[[ 이벤트 처리 ]]
    }

    /// <summary>
    /// Per-vehicle option state. The internal constructor means states are made through the
    /// inventory, which calls Init or InitFromPlayerPref before use.
    /// </summary>
    public class VehicleState
    {
        public const int MAX_OPTION_COUNT = 3;

        private readonly int m_vehicleID;
		private VehicleData m_vehicleData;
        private string m_prefabUIModelFile;
        private string m_prefabGameModelFile;

        /// <summary>
        /// Indexed 0 to MAX_OPTION_COUNT-1. An activation flag only counts together with the
        /// matching possession flag.
        /// </summary>
        private bool[] m_optionPossessionList = new bool[MAX_OPTION_COUNT];// 옵션 보유 여부
        private bool[] m_optionActivationList = new bool[MAX_OPTION_COUNT];  // 옵션 활성화 여부
        private HashSet<VehicleSkillType> m_activeSkillList = new HashSet<VehicleSkillType>();

        internal VehicleState(int _ID)
        {
            this.m_vehicleID = _ID;
        }


        public int VehicleID { get { return m_vehicleID; } }

        // 이 상태가 가지고 있는 윙(VehicleData) 데이터
        public VehicleData Data
        {
            // Triggers the master lookup on first use. It can still return null if the manager has
            // no entry, and then every access retries the lookup.
            get 
            {
                CheckAndUpdateFromData();

                return m_vehicleData;
            }
        }

        public HashSet<VehicleSkillType> ActiveSkillList
        {
            get
            {
                CheckAndUpdateFromData();

                return m_activeSkillList;
            }
        }

        public string PrefabUIModelFile
        {
            get
            {
                CheckAndUpdateFromData();

                return m_prefabUIModelFile;
            }
        }

        public string PrefabGameModelFile
        {
            get
            {
                CheckAndUpdateFromData();

                return m_prefabGameModelFile;
            }
        }


        public bool[] OptionPossessionList
        {
            get { return m_optionPossessionList; }
        }

        public bool[] OptionActivationList
        {
            get { return m_optionActivationList; }
        }


        /// <summary>
        /// Resets to defaults: possession and activation both become [T,F,F].
        /// </summary>
        internal void Init()
        {
            // 기본 은 가지고 있음
            m_optionPossessionList[0] = true;
            m_optionActivationList[0] = true;

            for(int i=1; i<MAX_OPTION_COUNT; ++i)
            {
                m_optionPossessionList[i] = false;
                m_optionActivationList[i] = false;
            }

            UpdateFromData();
        }

        /// <summary>
        /// 특정 wing을 가지고 있는 JSON으로 상태를 셋팅한다. By 2018_03_15
        /// </summary>
        internal void InitFromPlayerPref(VehicleInventory.VehicleItemJsonObj _jsonObj)
        {
            // Loops over the saved length. Example: optPList [1,0,1] with optAList [0,0,1] gives
            // possession [T,F,T] and activation [F,F,T]. Indices past a shorter saved list keep
            // their earlier values.
            for(int i=0; i<_jsonObj.optPList.Count; ++i)
            {
                if (_jsonObj.optPList[i] == 1)
                {
                    m_optionPossessionList[i] = true;

                    // optAList is read only for owned options; an unowned option is forced
                    // inactive whatever was saved.
                    if (_jsonObj.optAList[i] == 1)           // 옵션을 활성화 상태에 있다 by 2018_03_15 
                        m_optionActivationList[i] = true;
                    else                                    // 옵션을 비활성화 상태에 있다. by 2018_03_15
                        m_optionActivationList[i] = false;
                }
                else                                        // 이 옵션은 가지고 있지 않다. by 2018_03_15
                {
                    m_optionPossessionList[i] = false;
                    m_optionActivationList[i] = false;
                }
            }

            UpdateFromData();
        }


        /// <summary>
        /// Grants the option and activates it in one step. An out-of-range index is ignored and no
        /// refresh runs.
        /// </summary>
        internal void AddOption(int _index)
        {
            if (_index < MAX_OPTION_COUNT && _index > -1)
            {
                m_optionPossessionList[_index] = true;
                m_optionActivationList[_index] = true;

                UpdateFromData();
            }
        }

        internal void SetOptionActive(int _index, bool _isActive)
        {
            if (_index < MAX_OPTION_COUNT && _index > -1)
            {
                m_optionActivationList[_index] = _isActive;

                UpdateFromData();
            }
        }

        public bool HasOption(int _index)
        {
            const bool CHECK = true;

            // The range check comes before indexing, so an out-of-range index returns false
            // instead of throwing.
            return _index < MAX_OPTION_COUNT && _index > -1 && m_optionPossessionList[_index] == CHECK;
        }

        public bool IsOptionActivated(int _index)
        {
            const bool CHECK = true;

            if (_index < MAX_OPTION_COUNT && _index > -1)
            {
                // An option counts as active only when it is also owned.
                return m_optionPossessionList[_index] && m_optionActivationList[_index] == CHECK;
            }

            return false; // 인덱스가 범위를 벗어나면 false를 반환한다.
        }

        // 내부적으로 Data가 null인 경우 MasterData를 받아온다.
        private void CheckAndUpdateFromData()
        {
            // Looks up only while no data is cached; once found, the data is kept for the state's
            // lifetime.
            if (m_vehicleData == null)
            {
                UpdateFromData();
            }
        }

        /// <summary>
        /// Refreshes derived values from the option flags, fetching master data first if it is
        /// missing.
        /// </summary>
        private void UpdateFromData()
        {
            // m_vehicleData가 null이면 마스터 데이터에서 받아온다.
            if (m_vehicleData == null)
            {
                m_vehicleData = VehicleDataManager.Instance.GetVehicleData(m_vehicleID);
            }

            if (m_vehicleData == null)
            {
                // Without data, the skill set and prefab names keep whatever values they had.
                return;
            }

            m_activeSkillList.Clear();
            // Walks indices 2, 1, 0. Prefab names are overwritten once for each owned and active
            // option. If none qualify, the names keep their previous values.
            for (int i = MAX_OPTION_COUNT - 1; i > - 1; --i)
            {
                if (m_optionPossessionList[i] == true && m_optionActivationList[i] == true)
                {
                    VehicleOptionData _optionData = m_vehicleData.GetOption();

                    if (_optionData == null)
                    {
                        continue;
                    }

                    m_prefabUIModelFile = _optionData.PrefabUIModelFile;
                    m_prefabGameModelFile = _optionData.PrefabGameModelFile;
                }
            }
        }
    }
}
