/*
 * Loads every game, string and in-game data table as CSV text and passes each one to its
 * DataLoader, then calls a finish callback. The text comes either from TextAssets under Resources
 * or from published Google spreadsheets, depending on an inspector toggle. StartLoadData stores
 * the callback and starts LoadGameData. LoadGameData builds the loader table, then loads one entry
 * at a time, waiting for each to finish before starting the next. An entry's type picks both its
 * Resources folder and its spreadsheet key. Its numeric ID is either the asset file name or the
 * sheet gid.
 */
using UnityEngine;
using System.Collections;
using System;
using tangent.tomrun.item;

namespace tangent.tomrun.data
{
    public class LoadData : MonoBehaviour
    {
        /// <summary>
        /// Folder prefixes relative to a Resources folder; ResourcePathByType picks one by data
        /// type, and LoadCSVFromLocal appends the numeric ID to it.
        /// </summary>
        public const string DATA_DIR_GAME = "GameData/";
        public const string DATA_DIR_STRING = "StringData/";
        public const string DATA_DIR_INGAME = "InGameData/";
        public const string DATA_SAVE_DIR_ROOT = "Assets/Resources/";
        /// <summary>
        /// Inspector toggle: true fetches each table over the web with the matching key below;
        /// false reads the bundled TextAsset.
        /// </summary>
        public bool i_bLoadFromGoogleDrive;
        /// <summary>
        /// One spreadsheet key per data type; GoogleDriveKey picks the one that matches an entry's
        /// DataType.
        /// </summary>
        public string i_strKey_GameData;
        public string i_strKey_StringData;
        public string i_strKey_InGameData;

        /// <summary>
        /// Called once, after the last table in m_aDataLoader has been handed to its loader.
        /// </summary>
        public delegate void ON_FINISH_LOADDATA();
        /// <summary>
        /// Set only by StartLoadData; if LoadGameData runs without it, invoking the null delegate
        /// at the end throws.
        /// </summary>
        ON_FINISH_LOADDATA m_fnOnFinishLoadData;

        /// <summary>
        /// One row of the load table: which folder or key to use, which sheet or file ID, and which
        /// loader receives the CSV text.
        /// </summary>
        private class DataLoaderInfo
        {
            public enum DataType
            {
                GAME,
                STRING,
                INGAME,
                /// <summary>
                /// MAX matches no case in GoogleDriveKey or ResourcePathByType, so both would
                /// return an empty string for it.
                /// </summary>
                MAX
            }

            public DataType m_eType;
            public int m_nGID;
            public DataLoader m_objLoader;
        }

        /// <summary>
        /// Rebuilt on every LoadGameData call, so loaders made with new are fresh each time while
        /// Instance singletons carry over between loads.
        /// </summary>
        DataLoaderInfo[] m_aDataLoader;

        /// <summary>
        /// Only logs the name of each GameDataGID value except the MAX sentinel; no data is loaded
        /// here.
        /// </summary>
        void Start()
        {
            // for check
            foreach( DataGID.GameDataGID eGID in Enum.GetValues( typeof( DataGID.GameDataGID ) ) )
            {
                if(DataGID.GameDataGID.MAX == eGID)
                {
                    continue;
                }
                Debug.Log("DataGID : " + eGID.ToString());
            }
        }

        /// <summary>
        /// Entry point: keep the callback first, because LoadGameData invokes it after the last
        /// table.
        /// </summary>
        public void StartLoadData(ON_FINISH_LOADDATA fnOnFinish)
        {
            m_fnOnFinishLoadData = fnOnFinish;
            StartCoroutine( LoadGameData() );
        }

        /// <summary>
        /// Tables load strictly in array order because each nested coroutine is yielded before the
        /// loop moves on; for example, MISSION_SET is set before MISSION.
        /// </summary>
        public IEnumerator LoadGameData()
        {
            InitDataLoaderInfoList();

            for( int i = 0; i < m_aDataLoader.Length; ++i )
            {
                // Each iteration declares its own objLoader, so the lambdas below capture this
                // entry rather than the last one.
                var objLoader = m_aDataLoader[i];
                if(false==i_bLoadFromGoogleDrive)
                {
                    // The success callback hands the CSV text to the entry's loader; the restart
                    // callback clears that loader first.
                    yield return StartCoroutine(LoadCSVFromLocal(objLoader, delegate (string strCSV) {
                        objLoader.m_objLoader.SetData(strCSV);
                    }, delegate () {
                        objLoader.m_objLoader.DataClear();
                    }));
                }
                else
                {
                    yield return StartCoroutine(LoadCSVFromGoogleDrive(objLoader.m_eType, objLoader.m_nGID, delegate (string strCSV) {
                        objLoader.m_objLoader.SetData(strCSV);
                    }, delegate () {
                        objLoader.m_objLoader.DataClear();
                    }));
                }
            }

            // Runs after every entry has been tried, including a web entry whose request failed,
            // since that coroutine just ends.
            m_fnOnFinishLoadData();
        }

        private delegate void ON_FINISH_LOAD_CSV(string strCSV);
        private delegate void ON_RESTART_LOAD_CSV();

        /// <summary>
        /// Reads synchronously from Resources using the folder plus the ID as the asset path; for
        /// example, STRING with ID 0 becomes "StringData/0" and INGAME with ID 0 becomes
        /// "InGameData/0", so equal IDs of different types do not collide.
        /// </summary>
        private IEnumerator LoadCSVFromLocal(DataLoaderInfo objLoader, ON_FINISH_LOAD_CSV fnOnFinish, ON_RESTART_LOAD_CSV fnOnRestart)
        {
            var strDIrPath = ResourcePathByType( objLoader.m_eType );

            TextAsset objCSVText = (TextAsset)Resources.Load(strDIrPath + objLoader.m_nGID);
            // On a restart, the loader's old data is cleared before the new text is set, so the
            // two steps always run in this order.
            if(SharedData.Instance.isRestart)
            {
                fnOnRestart();
            }
            fnOnFinish(objCSVText.text);

            // The single yield only makes this a coroutine; the work is already done, and the
            // caller resumes on the next frame.
            yield return null;
        }

        /// <summary>
        /// Resolves the spreadsheet key for the entry's type and waits for the download.
        /// </summary>
        private IEnumerator LoadCSVFromGoogleDrive(DataLoaderInfo.DataType eType, int nGID, ON_FINISH_LOAD_CSV fnOnFinish, ON_RESTART_LOAD_CSV fnOnRestart)
        {
            string strKey = GoogleDriveKey( eType );
            yield return StartCoroutine(LoadFileFromGoogleDrive(strKey, nGID, fnOnFinish, fnOnRestart));
        }

        /// <summary>
        /// Maps a data type to its inspector key; any other value, such as MAX, gives an empty
        /// string.
        /// </summary>
        string GoogleDriveKey(DataLoaderInfo.DataType eType)
        {
            string strReturn = string.Empty;
            switch(eType)
            {
                case DataLoaderInfo.DataType.GAME:
                    strReturn = i_strKey_GameData;
                    break;
                case DataLoaderInfo.DataType.STRING:
                    strReturn = i_strKey_StringData;
                    break;
                case DataLoaderInfo.DataType.INGAME:
                    strReturn = i_strKey_InGameData;
                    break;
            }
            return strReturn;
        }

        /// <summary>
        /// Maps a data type to its folder constant; any other value gives an empty string, which
        /// would leave only the ID as the asset path.
        /// </summary>
        string ResourcePathByType(DataLoaderInfo.DataType eType)
        {
            string strReturn = string.Empty;
            switch(eType)
            {
                case DataLoaderInfo.DataType.GAME:
                    strReturn = DATA_DIR_GAME;
                    break;
                case DataLoaderInfo.DataType.STRING:
                    strReturn = DATA_DIR_STRING;
                    break;
                case DataLoaderInfo.DataType.INGAME:
                    strReturn = DATA_DIR_INGAME;
                    break;
            }
            return strReturn;
        }

        /// <summary>
        /// {0} takes the spreadsheet key and {1} the sheet gid; the query asks for that single
        /// sheet as CSV output.
        /// </summary>
        const string STRING_FORMAT_GOOGLEDRIVE_URL = "https://docs.google.com/spreadsheet/pub?key={0}&single=true&output=csv&gid={1}";

        private IEnumerator LoadFileFromGoogleDrive(string strKey, int nGID, ON_FINISH_LOAD_CSV fnOnFinish, ON_RESTART_LOAD_CSV fnOnRestart)
        {
            string strSourceURL = string.Format(STRING_FORMAT_GOOGLEDRIVE_URL, strKey, nGID);
            // The legacy Unity WWW request starts at once, and yielding it suspends the coroutine
            // until it completes.
            WWW www = new WWW(strSourceURL);
            yield return www;

            // Success requires a finished request with a null or empty error string; only then are
            // the callbacks run.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                if (SharedData.Instance.isRestart)
                {
                    fnOnRestart();
                }
                fnOnFinish(www.text);
            }
            else
            {
                // On failure, the key and gid are logged and Debug.Break pauses the player in the
                // editor. Neither callback runs, so the loader keeps whatever data it already had.
                Debug.LogError("fail to load csv file from google drive : " + strKey + ", " + nGID.ToString());
                Debug.Break();
            }
        }

        /// <summary>
        /// Builds the ordered load table. The sheet ID is either a DataGID enum value cast to int
        /// or a literal number. A loader is either a shared Instance singleton or a new object made
        /// per load.
        /// </summary>
        void InitDataLoaderInfoList()
        {
            m_aDataLoader = new DataLoaderInfo[]
            {
                new DataLoaderInfo{
                    // Every GAME entry takes its ID from DataGID.GameDataGID, and together these
                    // entries are read from the GameData folder or the GAME key.
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.ETC_CONFIG,
                    m_objLoader = new EtcConfigDataLoader(),
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.CHARACTER,
                    m_objLoader = CharacterDataManager.Instance,
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.ITEM,
                    m_objLoader = ItemDataManager.Instance,
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.COSTUME,
                    m_objLoader = CostumeDataManager.Instance,
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.DAILY_MISSION,
                    m_objLoader = DailyMissionDataManager.Instance,
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.DAILY_MISSION_REWARD,
                    m_objLoader = new DailyMissionRewardLoader(),
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.MISSION_SET,
                    m_objLoader = new MissionSetDataLoader(),
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.MISSION,
                    m_objLoader = new MissionDataLoader(),
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.ACHIEVEMENT,
                    m_objLoader = new AchievementDataLoader(),
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.WEEKLY_EVENT,
                    m_objLoader = WeeklyEventManager.Instance,
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.PRODUCT,
                    m_objLoader = ProductDataManager.Instance,
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.INSTANT_ITEM_DURATION,
                    m_objLoader = InstantItemDurationDataManager.Instance,
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.VEHICLE,
                    m_objLoader = VehicleDataManager.Instance,
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.RANDOM_BOX,
                    m_objLoader = new MysteryBoxDataLoader( ITEM_PREDEFINED_ID.T_RANDOM_BOX ),
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.SUPER_RANDOM_BOX,
                    m_objLoader = new MysteryBoxDataLoader( ITEM_PREDEFINED_ID.T_SUPER_RANDOM_BOX ),
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.EARN_COIN,
                    m_objLoader = new EarnCoinDataLoader(),
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.GAME,
                    m_nGID = (int)DataGID.GameDataGID.TOY,
                    m_objLoader = ToyDataManager.Instance,
                },

                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.STRING,
                    m_nGID = 0,
                    m_objLoader = CharacterNameManager.Instance,
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.STRING,
                    m_nGID = 590907350,
                    m_objLoader = CostumeNameManager.Instance,
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.STRING,
                    m_nGID = (int)DataGID.StringDataGID.UI,
                    m_objLoader = new DisplayStringDataLoader(DataGID.StringDataGID.UI, DISPLAYSTRING_CATEGORY_TYPE.UI),
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.STRING,
                    m_nGID = 1876436624,
                    m_objLoader = new MissionStringLoader(),
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.STRING,
                    m_nGID = 821677808,
                    m_objLoader = new AchievementStringLoader(),
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.STRING,
                    m_nGID = 1841404433,
                    m_objLoader = new ProductDataStringLoader(),
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.STRING,
                    m_nGID = 2030112969,
                    m_objLoader = new ItemStringLoader(),
                },

                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.STRING,
                    m_nGID = 110851459,
                    m_objLoader = new CountryDataLoader(),
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.STRING,
                    m_nGID = 1986664788,
                    m_objLoader = new VehicleDataStringLoader(),
                },

                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.INGAME,
                    m_nGID = 0,
                    m_objLoader = PlatformDataLoader.Instance,
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.INGAME,
                    m_nGID = 637830684,
                    m_objLoader = PatternItemDataManager.Instance,
                },
                new DataLoaderInfo{
                    m_eType = DataLoaderInfo.DataType.INGAME,
                    m_nGID = 1072829231,
                    m_objLoader = new TomInGameConfig(),
                },
            };
        }
    }
}
