/*
 * Connects the game to the Play Games social platform. It signs the user in, reports achievement
 * progress and leaderboard scores, opens the built-in achievement and leaderboard screens, and
 * saves or loads the shared local data. Saving and loading run as a chain of asynchronous
 * callbacks: SaveAndLoadData stores the mode in isSave and the caller's callback in m_callBack,
 * then opens the cloud save file. OnSavedGameOpened branches into SaveGame or LoadGame, and their
 * completion handlers report the result through m_callBack. The payload is
 * SharedData.Instance.localDatas serialized to JSON and passed through RC4Crypt, and loading
 * reverses those steps. Because the mode and callback live in fields, a new request replaces those
 * of any request still in flight.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi;
using tangent.tomrun;
using tangent.tomrun.data;

using System.Text;

public class GameCenterManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance that wakes; later instances leave it unchanged.
	/// </summary>
	public static GameCenterManager Instance;

	public Action<SavedGameRequestStatus, byte[]> OnSavedGameDataReadComplete;
	public Action<SavedGameRequestStatus, ISavedGameMetadata> OnSavedGameDataWrittenComplete;

	/// <summary>
	/// Completion callback of the latest SaveAndLoadData call; every path of the save/load chain
	/// ends by invoking it when it is not null.
	/// </summary>
	private Action<bool> m_callBack;

	private const string m_saveFileName = "puppy_dog_data.bin";

	/// <summary>
	/// Mode of the pending request: true writes localDatas out, false replaces localDatas with the
	/// loaded data; read by OnSavedGameOpened and iOSSaveAndLoad.
	/// </summary>
	public bool isSave;

	/// <summary>
	/// Fallback app id used by iOSSaveAndLoad when the key chain returns no app id or uuid.
	/// </summary>
	const string SK = "U2FsdGVkX18jcuKENCKmMKTrHDBzzBI=";

	void Awake()
	{
		Debug.Log("GameCenterManager_Awake================");

		// Only the first instance registers itself and survives scene loads; a later instance
		// stays alive but is not reachable through Instance.
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(this);
		}
	}

	// 게임에 들어올 때 초기화
	public void PlatformLogin(Action<bool> callBack)
    {
		Debug.Log("GameCenterManager_PlatformLogin================");

        // SaveAndLoadData relies on the SavedGame client that this configuration enables.
        PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder()
                .EnableSavedGames()
                .Build();

		PlayGamesPlatform.InitializeInstance(configuration);

		PlayGamesPlatform.DebugLogEnabled = true;

		// Activate makes Play Games the Social.Active implementation, which the casts to
		// PlayGamesPlatform elsewhere depend on.
		PlayGamesPlatform.Activate();
		GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
		// Records the outcome as LoginType 0 on success and 1 on failure, updates SharedData, then
		// passes the result to the optional callback.
		Social.localUser.Authenticate((bool success) =>
		{
			TLog.LogError("Platform Login !!!!!!! : " + success.ToString());
			if (success)
			{
				PlayerPrefs.SetInt("LoginType", 0);
			}
			else
			{
				PlayerPrefs.SetInt("LoginType", 1);
			}
            
			SharedData.Instance.isPlatformLogin = success;
			if (callBack != null)
				callBack(success);
		});
	}

	public void PlatformLogout()
	{
		Debug.Log("GameCenterManager_PlatformLogout================");

		// Signs out only when a user is authenticated; the cast assumes PlatformLogin has already
		// activated Play Games.
		if (Social.localUser.authenticated)
		{
			((PlayGamesPlatform)Social.Active).SignOut();
		}
	}

	/// <summary>
	/// Does nothing when the user is not signed in. Each listed event type maps to one fixed
	/// achievement id and sends score as the progress value; any other event type reports nothing.
	/// </summary>
	public void UnlockAchievement(USERTASK_EVENT_TYPE _eventTypeID, int score)
	{
		if (!Social.localUser.authenticated)
			return;

		switch (_eventTypeID)
		{
			case USERTASK_EVENT_TYPE.COMPLETE_DAILY_MISSION:
				Social.ReportProgress("CgkIv8iQwfsJEAIQAg", score, null);
				break;
			case USERTASK_EVENT_TYPE.COMPLETE_SUB_MISSION:
				Social.ReportProgress("CgkIv8iQwfsJEAIQAQ", score, null);
				break;
			case USERTASK_EVENT_TYPE.USE_ITEM_CONSECUTIVE_MILLISECOND:
				Social.ReportProgress("CgkIv8iQwfsJEAIQBA", score, null);
				break;
			case USERTASK_EVENT_TYPE.AWARD_HUNTER:
				Social.ReportProgress("CgkIv8iQwfsJEAIQBQ", score, null);
				break;
			case USERTASK_EVENT_TYPE.OBTAIN_COSTUME:
				Social.ReportProgress("CgkIv8iQwfsJEAIQAw", score, null);
				break;
		}
	}

	//============================다른 코드에서 불러오는 부분==========================
	//업적보기
	public void ShowAchievementUI()
	{		
		Debug.Log("GameCenterManager_ShowAchievementUI================");

		if (!Social.localUser.authenticated)
		{
			// When the user is not signed in, signs in first and opens the screen only if that
			// succeeds; the method returns before the login completes.
			PlatformLogin((bool success) => {
				if (success)
				{
					Social.ShowAchievementsUI();
				}
			});
			return;
		}

		Social.ShowAchievementsUI();
	}

	//리더보드에 순위 등록하기
	public void ReportScore(int score)
	{
		Debug.Log("GameCenterManager_ReportScore================");
		
		// Reports without checking sign-in, and the result is ignored.
		Social.ReportScore(score, "CgkIv8iQwfsJEAIQBg", (bool success) =>
		{
		});
	}

	//리더보드 보기
	public void ShowLeaderboardUI()
	{
		Debug.Log("GameCenterManager_ShowLeaderboardUI================");

		if (!Social.localUser.authenticated)
		{
			// Same sign-in-then-show pattern as ShowAchievementUI.
			PlatformLogin((bool success) => {
				if (success)
				{
					Social.ShowLeaderboardUI();
				}
			});
			return;
		}

		Social.ShowLeaderboardUI();
	}

	//플랫폼 세이브 파일 가져오기
	public void SaveAndLoadData(bool _isSave, Action<bool> callBack)
	{
		Debug.Log("GameCenterManager_SaveAndLoadData================");

		// Stored before any sign-in so that the asynchronous callbacks see this request's mode and
		// callback.
		m_callBack = callBack;
		isSave = _isSave;
		// The file is read from cache or network, and conflicting versions are resolved by keeping
		// the one with the longest playtime; the result goes to OnSavedGameOpened.
		if (!Social.localUser.authenticated)
		{
			PlatformLogin((bool isSucceess) =>
			{
				// After a successful sign-in the file is opened the same way as below; if sign-in
				// fails, callBack receives false.
				if (isSucceess)
				{
					((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveFileName,
			 DataSource.ReadCacheOrNetwork,
			ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
				}
				else
					callBack(false);
			});
			return;
		}

		((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveFileName,
			 DataSource.ReadCacheOrNetwork,
			ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
	}

	/// <summary>
	/// Uses the key chain instead of a cloud file. On save it writes "uuid|data" under appId, reads
	/// the entry back, and reports success only when a key value comes back. On load, a non-empty
	/// key is decrypted and replaces localDatas.
	/// </summary>
	void iOSSaveAndLoad()
	{
		Debug.Log("GameCenterManager_iOSSaveAndLoad================");

		string appId = string.Empty;
		string uuid = string.Empty;
		string key = string.Empty;

		TLog.LogError("iOSSaveAndLoad : " + isSave.ToString());

		if (isSave)
		{
			//키값을 가져옴
			KeyChainBinding.GetKeyChainData(out appId, out uuid, out key);

			// With no stored app id or uuid, falls back to SK and this device's unique identifier.
			if (string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(uuid))
			{
				appId = SK;
				uuid = SystemInfo.deviceUniqueIdentifier;
			}
            string filePath = Application.persistentDataPath + "/" + m_saveFileName; //실제 데이터 저장될 파일 
			string data = RC4Crypt.EncryptRC4(JsonFx.Json.JsonWriter.Serialize(SharedData.Instance.localDatas));

			//키값 저장
			KeyChainBinding.SetKeyChainData(appId, string.Format("{0}|{1}", uuid, data));

			// Reading back overwrites appId, uuid and key; a non-empty key is the only success
			// check.
			KeyChainBinding.GetKeyChainData(out appId, out uuid, out key);

			bool isSuccess = !String.IsNullOrEmpty(key);

			if (m_callBack != null)
			{
				m_callBack(isSuccess);
			}
		}
		else
		{
			KeyChainBinding.GetKeyChainData(out appId, out uuid, out key);

			bool isSuccess = !String.IsNullOrEmpty(key);

			if (isSuccess)
			{
				// On load only the key value is decrypted and deserialized; appId and uuid are not
				// used.
				string data = RC4Crypt.DecryptRC4(key);

				SharedData.Instance.localDatas = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(data, typeof(Dictionary<string, object>));
			}


			if (m_callBack != null)
			{
				m_callBack(isSuccess);
			}
		}
	}

	//============================함수 부분==========================

	//게임 저장
	void SaveGame(ISavedGameMetadata data)
	{
		Debug.Log("GameCenterManager_SaveGame================");
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
		// The builder is given no settings, so the commit carries no metadata changes and only the
		// data is replaced.
		SavedGameMetadataUpdate updatedMetadata = builder.Build();  //수정할 정보
        string stringdata = RC4Crypt.EncryptRC4(JsonFx.Json.JsonWriter.Serialize(SharedData.Instance.localDatas));
        // The encrypted string is stored as UTF-8 bytes; SavedGameLoaded decodes with the same
        // encoding before decrypting.
        byte[] bytedata = Encoding.UTF8.GetBytes(stringdata);

		// Upload the new file.
		savedGameClient.CommitUpdate(data, updatedMetadata, bytedata,
			OnSavedGameWritten);
	}

	//게임 로딩
	void LoadGame(ISavedGameMetadata data)
	{
		Debug.Log("GameCenterManager_LoadGame================");

		((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(data, SavedGameLoaded);
	}

	//======================================콜백 함수
	//열었을 때의 처리
	void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		Debug.Log("GameCenterManager_OnSavedGameOpened================");

		// A failed open skips both save and load and reports false.
		if (status == SavedGameRequestStatus.Success)
		{
			if (!isSave) // 로드 할 때
			{
				LoadGame(game);
			}
			else //세이브 할 때
			{
				SaveGame(game);
			}
		}
		else
		{
			//실패시 처리
			if (m_callBack != null)
			{
				m_callBack(false);
			}
		}
	}

	//저장 후의 처리
	void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		Debug.Log("GameCenterManager_OnSavedGameWritten================");

		// Reports only whether the commit succeeded; the returned metadata is not used.
		bool success = (status == SavedGameRequestStatus.Success);
		if (m_callBack != null)
		{
			m_callBack(success);
		}
	}

	//로딩 후의 처리
	void SavedGameLoaded(SavedGameRequestStatus status, byte[] loadData)
	{
		Debug.Log("GameCenterManager_SavedGameLoaded================");

		if (status == SavedGameRequestStatus.Success)
		{
            // 데이터 로딩 성공
            if(loadData != null && loadData.Length > 0)
            {
                string stringData = Encoding.UTF8.GetString(loadData);
                string data = RC4Crypt.DecryptRC4(stringData);

                SharedData.Instance.localDatas = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(data, typeof(Dictionary<string, object>));
            }
        }
		
		if (m_callBack != null)
		{
			m_callBack(status == SavedGameRequestStatus.Success);
		}
	}
}
