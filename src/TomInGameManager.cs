/*
 * Runs the in-game scene for the runner and its companion. Awake hooks this object to UI, resource
 * and inventory events. Start and StartGame then load the runner, its board, and the toy or friend
 * models through the resource manager, using the player's current selections. Those events also
 * move the state between initialized, lobby, start, playing and game end. Update counts play time,
 * expires the mega head start item, asks the dynamic platform to check patterns and jitters the
 * camera shaker. Runner callbacks are forwarded to the game UI, game data and the task manager,
 * with lane positions and obstacle types converted to task enums on the way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using tangent.tomrun;
using tangent.tomrun.data;
using tangent.tomrun.item;
using tangent.tomrun.resource;
using tangent.tomrun.sound;
using tangent.tomrun.ui.game;
using tangent.tomrun.ui;
using tangent.tomrun.ui.lobby;

public class TomInGameManager : InGameManager
{
	/// <summary>
	/// Found with GetComponentInChildren, which also searches this object itself. Every
	/// PlayAnimation and SetAnimator call goes through it.
	/// </summary>
	private Animator m_ani;
	public TomRunnerController m_runner;
	public TomFriendController m_friend;
	public GameObject i_objToyHolder;
	public SkyboxCamera skyboxCamera;
	public Camera m_mainCamera;
	public Transform m_cameraShaker;
	public AnimationCurve m_busShiftingCurve;
	/// <summary>
	/// Seconds spent playing, not counted while the runner is in a gold pocket. StartGame resets it
	/// to zero.
	/// </summary>
	public float m_StartGameTime = 0;
	
	// Idle AD
	public Animator m_adDiamond;

	private bool m_lobbyIsShowing = false;
	
	GameUIManager gameUIManager { 
		get { return GameUIManager.Instance; } 
	}

	UserTaskManager taskManager {
		get { return UserTaskManager.Instance; }
	}

	/// <summary>
	/// In the code here this queue is only ever cleared, which happens at each StartGame.
	/// </summary>
	private Queue<int> m_friendsRecord = new Queue<int>();

	/// <summary>
	/// Gates the voice handlers: when false, a recording start does not focus the runner and a
	/// replay does not make it speak.
	/// </summary>
	private bool listeningEnable = true;
	public void SetListeningMode(bool on)
	{
		Debug.Log("TomInGameManager_SetListeningMode++++++++++++++++++");
		listeningEnable = on;
	}

	/// <summary>
	/// Must be started with StartCoroutine, because calling it directly only creates the iterator
	/// and runs nothing. It plays "diamond_away" from its first frame on layer 0 and keeps
	/// listening off for 3.3 seconds in total (0.3 plus 3).
	/// </summary>
	IEnumerator LobbyAdAnimationProcess()
	{
		Debug.Log("TomInGameManager_LobbyAdAnimationProcess++++++++++++++++++");
		SetListeningMode(false);

		m_adDiamond.Play("diamond_away", 0, 0.0f);

		yield return new WaitForSeconds(0.3f);
		yield return new WaitForSeconds(3);

		SetListeningMode(true);

		yield break;
	}

	#region Game engine functions

	/// <summary>
	/// m_runner must already be assigned here, because its OnExpireRunningItem method is bound as
	/// an event handler in this method. The handlers stay attached to these static and singleton
	/// events for the life of this object.
	/// </summary>
	void Awake() {
		Debug.Log("TomInGameManager_Awake++++++++++++++++++");
	    Instance = this;
		m_ani = gameObject.GetComponentInChildren<Animator>();
		GameUIManager.OnStartRunning += StartGame;
        GameUIManager.OnResumeRunning += OnResumeRunning;
        GameUIManager.OnPauseRunning += OnPauseRunning;
		GameUIManager.OnExpireRunningItem += m_runner.OnExpireRunningItem;
		ResourceManager.Instance.OnUIStartUsingCharacterModels += OnUIStartUsingCharacterModels;
		ResourceManager.Instance.OnUIEndUsingCharacterModels += OnUIEndUsingCharacterModels;
		GameUIManager.OnContinueRunning += OnContinueRunning;
		UIManager.OnStartLobby += OnStartLobby;
		LobbyUIManager.Event_OnLobbyMainShow += Event_OnLobbyMainShow;
		LobbyUIManager.Event_OnLobbyMainHide += Event_OnLobbyMainHide;
		Inventory.Instance.EventManager.AddListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_MEGA_HEAD_START, OnMegaHeadStart);
	}

	void HandleOnStartLobby ()
	{
		
	}

	/// <summary>
	/// Look-at interaction is enabled only while the lobby main screen is visible, and the hide
	/// handler turns it off again.
	/// </summary>
	void Event_OnLobbyMainShow ()
	{
		Debug.Log("TomInGameManager_Event_OnLobbyMainShow++++++++++++++++++");
		m_lobbyIsShowing = true;
		LookAtController.SetInteractionEnable (true);
	}

	void Event_OnLobbyMainHide ()
	{
		Debug.Log("TomInGameManager_Event_OnLobbyMainHide++++++++++++++++++");
		m_lobbyIsShowing = false;
		LookAtController.SetInteractionEnable (false);
	}

	/// <summary>
	/// INITIALIZED is set only when no state exists yet, so a state already set, such as LOBBY from
	/// OnStartLobby, is kept.
	/// </summary>
	void Start() {
		Debug.Log("TomInGameManager_Start++++++++++++++++++");
		InitRunner();

		if(GetState() == STATE.NONE)
			SetState(STATE.INITIALIZED);
	}

	/// <summary>
	/// Seconds of shake left. Update counts it down only while game time is not paused.
	/// </summary>
	float shakingTime = 0;
	Vector3 shakingAmount = Vector3.zero;
	float m_prevRunnerZ = 0;
	public Transform m_bumpPosition;
	/// <summary>
	/// Replaces any shake in progress instead of adding to it. amount is the largest offset allowed
	/// on each axis.
	/// </summary>
	public void ShakeCamera(float time, Vector3 amount)
	{
		Debug.Log("TomInGameManager_ShakeCamera++++++++++++++++++");
		shakingTime = time;
		shakingAmount = amount;
	}

	/// <summary>
	/// Only a living friend in nearly the same lane is shaken. For example, friend x 0.3 and runner
	/// x 0 gives a gap of 0.3 and a shake, while runner x 1 gives 0.7 and no shake.
	/// </summary>
	public void EarthquakeAttack() {
		Debug.Log("TomInGameManager_EarthquakeAttack++++++++++++++++++");
		if( m_friend && m_friend.isDead == false ) {
			if(Mathf.Abs(m_friend.GetPlatformPos().x - m_runner.GetPlatformPos().x) < 0.5f) {
				m_friend.Shaked();
			}
		}
	}

	/// <summary>
	/// A zero duration jumps straight to the start of the state, and layer -1 lets the animator
	/// find the state on any layer. Any other duration cross-fades over that normalized time.
	/// </summary>
	public void PlayAnimation(string anim, float transitionDuration = 0) {
		Debug.Log("TomInGameManager_PlayAnimation++++++++++++++++++");
		if(transitionDuration == 0) {
			m_ani.Play(anim, -1, 0);
		}
		else {
			m_ani.CrossFade(anim, transitionDuration);
		}	
	}

	public void SetAnimatorInt(string param, int value) {
		Debug.Log("TomInGameManager_SetAnimatorInt++++++++++++++++++");
		m_ani.SetInteger(param, value);
	}

	/// <summary>
	/// Despite its name this sets a bool parameter, so the value stays until it is set again.
	/// </summary>
	public void SetAnimationTrigger(string parm, bool isTrigger) {
		Debug.Log("TomInGameManager_SetAnimationTrigger++++++++++++++++++");
		m_ani.SetBool(parm, isTrigger);
	}

	public void StopAllAnimations() {
	}

	void OnResumeRunning() {
		Debug.Log("TomInGameManager_OnResumeRunning++++++++++++++++++");
        InGameTimeManager.Instance.Resume(0);
	}

    void OnPauseRunning() {
		Debug.Log("TomInGameManager_OnPauseRunning++++++++++++++++++");
        InGameTimeManager.Instance.Pause(0);
    }

	/// <summary>
	/// The toy always uses costume 0. The friend object is activated before its model is set.
	/// </summary>
	public void AttachToy()
	{
		Debug.Log("TomInGameManager_AttachToy++++++++++++++++++");
		ITEM_PREDEFINED_ID toyID = (ITEM_PREDEFINED_ID)MyInfo.Instance.CurrentDogtoyID;
		m_friend.gameObject.SetActive(true);
		GameObject newModel = ResourceManager.Instance.AcquireGameToyModel(this, toyID);
		
		m_friend.InitModel(newModel, (int)toyID, 0, i_objToyHolder);
	}

	public void ToyRunning()
	{
		Debug.Log("TomInGameManager_ToyRunning++++++++++++++++++");
		// Places the friend 50 units ahead of the runner along z.
		m_friend.SetFriendAndStartRunning(m_runner.GetPlatformPos().z + 50);
	}

	public void NewFriendEncounter() {
		Debug.Log("TomInGameManager_NewFriendEncounter++++++++++++++++++");
		int newCharacterCount = 3;
		// The int overload of Random.Range excludes its upper bound, so ids are 0 to 2 and
		// costumes are 0 to 4.
		int newCharacterId = UnityEngine.Random.Range(0, newCharacterCount);
		if(newCharacterId == MyInfo.Instance.CurrentCharacterID) {
			// A clash steps to the next id, wrapping within 0..2: 0 to 1, 1 to 2, 2 to 0.
			newCharacterId = (newCharacterId + 1) % newCharacterCount;
		}
		InitFriend(newCharacterId, UnityEngine.Random.Range(0, 5));
	}

	void Update() {
		if(GetState() == STATE.LOBBY) {
			// 로비 상태에서는 무시한다.
		}
		else if(GetState() == STATE.PLAYING) {
			// An end time of 0 means no mega head start is active. The use count is cleared as
			// well, so the next consume starts a fresh window.
			if(m_megaHeadStartItemEndTime != 0 && m_megaHeadStartItemEndTime <= Time.time) {
				m_megaHeadStartItemEndTime = 0;
				m_megaHeadUseCount = 0;
				OnExpireRunningItem((int)ITEM_PREDEFINED_ID.T_MEGA_HEAD_START);
			}
			
			if(m_runner.IsGoldPocket == false)
				m_StartGameTime += Time.deltaTime;
			DynamicPlatform.Instance.CheckPattern();
		}

		// Shake camera
		if(InGameTimeManager.Instance.IsPaused() == false && shakingTime > 0) {
			shakingTime -= Time.deltaTime;
			// Each axis gets a uniform offset between -amount and +amount. For example, amount.x
			// 0.2 with a random value of 0.75 gives Lerp(-0.2, 0.2, 0.75) = 0.1.
			Vector3 ammount = new Vector3(Mathf.Lerp(-shakingAmount.x, shakingAmount.x, UnityEngine.Random.Range(0f, 1f)),
			                              							  Mathf.Lerp(-shakingAmount.y, shakingAmount.y, UnityEngine.Random.Range(0f, 1f)),
			                               						      Mathf.Lerp(-shakingAmount.z, shakingAmount.z, UnityEngine.Random.Range(0f, 1f)));
			m_cameraShaker.localPosition = ammount;
		} else {
			// Returns the camera to rest once the shake has ended or while the game is paused.
			m_cameraShaker.localPosition = Vector3.zero;
		}
	}

	public void PauseAndResumeTime(float pausingDuration) {
	}

    private void OnStartLobby() {
		Debug.Log("TomInGameManager_OnStartLobby++++++++++++++++++");
		// Time is resumed before entering the lobby, so leaving a paused run does not leave the
		// lobby frozen.
		InGameTimeManager.Instance.Resume(0);
        SetState(STATE.LOBBY);
	}

    private void OnContinueRunning() {
		Debug.Log("TomInGameManager_OnContinueRunning++++++++++++++++++");
		// The state goes back to PLAYING before the runner revives, so Update resumes play-time
		// counting and pattern checks straight away.
		SetState(STATE.PLAYING);
		m_runner.Revival();
	}
	    
	int m_megaHeadUseCount = 0;
	float m_megaHeadStartItemStartTime = 0;
	float m_megaHeadStartItemEndTime = 0;
	/// <summary>
	/// Consumes stack, and every window is measured from the first consume. For example, if the
	/// base were 10 and the delta 5, a third consume gives 10 + 5 × 2 = 20 seconds from the first
	/// start time. The runner receives the seconds still remaining from now.
	/// </summary>
	private void OnMegaHeadStart(Item objItem, long lUseCount) {
		Debug.Log("TomInGameManager_OnMegaHeadStart++++++++++++++++++");
		++m_megaHeadUseCount;
		if(m_megaHeadUseCount == 1)
		 m_megaHeadStartItemStartTime = Time.time;
		
		float duration = 0f;
		if(m_megaHeadUseCount > 0)
			duration += EtcConfigManager.Instance.GetFloat("MegaHeadStartDuration_Base");
		if(m_megaHeadUseCount > 1 )
			duration += EtcConfigManager.Instance.GetFloat("MegaHeadStartDuration_Delta") * (m_megaHeadUseCount - 1);
		
		m_megaHeadStartItemEndTime = m_megaHeadStartItemStartTime + duration;
		
		m_runner.OnMegaHeadStart(m_megaHeadStartItemEndTime - Time.time);
	}

	/// <summary>
	/// InitRunner resets these vehicle abilities, and the CanCurrentVehicle and trail getters read
	/// them.
	/// </summary>
	bool m_vehicleCanSuperJump = false;
	bool m_vehicleCanDoubleJujmp = false;
	bool m_vehicleCanGlide = false;
	int m_vehicleTrailType = 0;

	#endregion

	#region API for replay manager

	/// <summary>
	/// Order matters. Item timers and play time are cleared first, then the friend is hidden, and
	/// the state passes through START_INGAME before PLAYING. Only after that are the runner models
	/// reloaded and the friend records cleared.
	/// </summary>
	public override void StartGame() {
		Debug.Log("TomInGameManager_StartGame++++++++++++++++++");
		m_megaHeadStartItemStartTime = 0;
		m_megaHeadStartItemEndTime = 0;
		m_megaHeadUseCount = 0;
		m_StartGameTime = 0;
		
		m_friend.gameObject.SetActive(false);
		SetState(STATE.START_INGAME);

		gameObject.SetActive(true);
		SetState(STATE.PLAYING);

		InitRunner();

		m_friendsRecord.Clear();
	}

	/// <summary>
	/// The runner and friend models are released while the UI uses the character models. The end
	/// handler reloads only the runner, and the friend waits for AttachToy or InitFriend.
	/// </summary>
	void OnUIStartUsingCharacterModels() {
		Debug.Log("TomInGameManager_OnUIStartUsingCharacterModels++++++++++++++++++");
		m_runner.ReleaseModel();
		m_friend.ReleaseModel();
	}

	void OnUIEndUsingCharacterModels() {
		Debug.Log("TomInGameManager_OnUIEndUsingCharacterModels++++++++++++++++++");
		InitRunner();
	}

	/// <summary>
	/// Models come from the current character, costume and vehicle in MyInfo, and the vehicle
	/// always uses variant 0.
	/// </summary>
	void InitRunner() {
		Debug.Log("TomInGameManager_InitRunner++++++++++++++++++");
		GameObject newModel = ResourceManager.Instance.AcquireGameCharacterModel(this, MyInfo.Instance.CurrentCharacterID, MyInfo.Instance.CurrentCostumeID);
		m_runner.InitModel(newModel, MyInfo.Instance.CurrentCharacterID, MyInfo.Instance.CurrentCostumeID, null);

		GameObject newVehicle = ResourceManager.Instance.AcquireGameVehicleModel(this, MyInfo.Instance.CurrentVehicleID, 0);
		m_vehicleCanSuperJump = false;
		m_vehicleCanDoubleJujmp = false;
		m_vehicleCanGlide = false;
		m_vehicleTrailType = 0;
		VehicleState vstate = VehicleInventory.Instance.GetVehicleState(MyInfo.Instance.CurrentVehicleID);
		m_runner.InitBoard(newVehicle);
	}

	public bool CanCurrentVehicleSuperJump() {
		return m_vehicleCanSuperJump;
	}

	public bool CanCurrentVehicleDoubleJump() {
		return m_vehicleCanDoubleJujmp;
	}

	public bool CanCurrentVehicleGlide() {
		return m_vehicleCanGlide;
	}

	public int GetCurrentVehicleTrailType() {
		return m_vehicleTrailType;
	}

	/// <summary>
	/// Activates the friend before giving it a model, then sends it running 50 units ahead of the
	/// runner.
	/// </summary>
	void InitFriend(int friendCharacterID, int costumeID) {
		Debug.Log("TomInGameManager_InitFriend++++++++++++++++++");
		m_friend.gameObject.SetActive(true);
		GameObject newModel = ResourceManager.Instance.AcquireGameCharacterModel(this, friendCharacterID, costumeID);
		m_friend.InitModel(newModel, friendCharacterID, costumeID, null);
		m_friend.SetFriendAndStartRunning(m_runner.GetPlatformPos().z + 50);
	}

	public void ReleaseCharacterModel(GameObject r) {
		ResourceManager.Instance.ReleaseCharacterModel(this, r);
	}

	public void ReleaseToyModel(GameObject r) {
		ResourceManager.Instance.ReleaseToyModel(this, r);
	}

	public override void EndGame() {
		Debug.Log("TomInGameManager_EndGame++++++++++++++++++");
		SetState(STATE.GAME_END);
	}

	/// <summary>
	/// Both branches pass 0 to the time manager, the same value the resume and pause handlers use.
	/// </summary>
	public override void Pause(bool pause) {
		Debug.Log("TomInGameManager_Pause++++++++++++++++++");
		if( pause ) {
			InGameTimeManager.Instance.Pause(0.0f);
		} else {
			InGameTimeManager.Instance.Resume(0.0f);
		}
	}

	public override void AddScore(float s) {
		gameUIManager.AddRunningScore(s);
	}

	public void OnGettingCoin() {
		gameUIManager.ObtainCoin();
	}

	public void OnGettingBigCoin() {
		gameUIManager.ObtainCoin();
	}

	public void OnNearMiss() {
		gameUIManager.OnNearMiss();
	}

	/// <summary>
	/// The UI is told about every pickup, but a duration is returned only for items that game data
	/// reports as valid, and 0 otherwise.
	/// </summary>
	public float OnGettingItem(int type) {
		Debug.Log("TomInGameManager_OnGettingItem++++++++++++++++++");
		gameUIManager.ObtainItem(type);
		return RunningItemValidity(type) ? RunningItemDuration(type) : 0;
	}

	public void OnGettingLetter() {
		gameUIManager.ObtainLetter();
	}

	public bool IsDailyItemAvailable()
	{
		return GameDataManager.Instance.CanGenerateWeeklyEventItem();
	}

	public string GetDailyItemLetter()
	{
		return DailyMissionDataManager.Instance.NextDailyMissionLetter();
	}

	public bool IsWeeklyHuntAvailable()
	{
		return !WeeklyEventManager.Instance.IsDone;
	}

	public void OnExpireRunningItem(int nID) {
		m_runner.OnExpireRunningItem(nID);
	}

	public bool RunningItemValidity(int nID) {
		return GameDataManager.Instance.RunningItemValidity(nID);
	}

	public float RunningItemDuration(int nID) {
		return GameDataManager.Instance.GetInstantItemDuration(nID);
	}

	/// <summary>
	/// If game data refuses the ride, the runner stays on foot and the running UI shows the vehicle
	/// as unusable.
	/// </summary>
	public void TryRide() {
		Debug.Log("TomInGameManager_TryRide++++++++++++++++++");
		if(GameDataManager.Instance.TryRide()) {
			m_runner.RideBoard(true);
		}
		else {
			GameUIManager.Instance.i_objRunningUI.UseDisableVehicle();
		}
	}

	public void CancelRide() {
		Debug.Log("TomInGameManager_CancelRide++++++++++++++++++");
		gameUIManager.CancelRunningItem((int)ITEM_PREDEFINED_ID.T_USE_RIDE);
		m_runner.RideBoard(false);
	}

	/// <summary>
	/// Only the managed runner counts. Its death returns sound pitch and game time scale to 1.
	/// </summary>
	public void OnCharacterDead(TomRunnerController runner) {
		Debug.Log("TomInGameManager_OnCharacterDead++++++++++++++++++");
		if(runner == m_runner) {
			gameUIManager.OnTomDead();
			SoundManager.Instance.ChangePitch(1.0f);
			InGameTimeManager.Instance.SetTimeScale(1.0f);
		}
	}

	#endregion

	#region Internal member functions

	/// <summary>
	/// Lobby and initialized states cap the frame rate at 30, and START_INGAME sets -1 to lift that
	/// cap. Any other state leaves the frame rate and animations as they are.
	/// </summary>
	void OnStateChanged( STATE state ) {
		Debug.Log("TomInGameManager_OnStateChanged++++++++++++++++++");
		switch (state) {
			case STATE.INITIALIZED: case STATE.LOBBY: {
				Application.targetFrameRate = 30;
				PlayAnimation("EffectCancel", 0);
				PlayAnimation("CameraLobby", 0);
				m_friend.gameObject.SetActive(false);
			}
			break;
			case STATE.START_INGAME: {
				AttachToy();
				Application.targetFrameRate = -1;
				PlayAnimation("CameraLobby", 0);
				m_adDiamond.gameObject.SetActive(false);
				SoundManager.Instance.PlayEffect(SoundManager.EFFECT.Start);
			}
			break;
		}
	}

	#endregion

	/// <summary>
	/// Focus is taken only while listening is enabled. The stop handler removes it only if it was
	/// set.
	/// </summary>
	void OnVoiceRecordStarted() {
		Debug.Log("TomInGameManager_++++++++++++++++++");
		if(listeningEnable)
		{
			focused = true;
			m_runner.SetFocus(true);
		}
	}
	
	void OnVoiceRecordStopped() {
		Debug.Log("TomInGameManager_OnVoiceRecordStopped++++++++++++++++++");
		if(focused) {
			m_runner.SetFocus(false);
		}
		focused = false;
	}

	/// <summary>
	/// Starting a replay first ends any recording focus. The runner then speaks only while
	/// listening is enabled, but the finish handler always clears speaking.
	/// </summary>
	void OnVoiceReplayStarted() {
		Debug.Log("TomInGameManager_OnVoiceReplayStarted++++++++++++++++++");
		OnVoiceRecordStopped();
		if(listeningEnable)
			m_runner.SetSpeaking(true);
	}
	void OnVoiceReplayFinished() {
		Debug.Log("TomInGameManager_OnVoiceReplayFinished++++++++++++++++++");
		m_runner.SetSpeaking(false);
	}

	private bool focused = false;

	/// <summary>
	/// Lanes split at ±0.5. For example, -0.6 is left, -0.5 and 0.4 are center, and 0.5 is right.
	/// </summary>
	private USERTASK_RUNNING_LANE_TYPE Convert(float x) {
		Debug.Log("TomInGameManager_Convert++++++++++++++++++");
		if(x < -0.5f) {
			return USERTASK_RUNNING_LANE_TYPE.AT_LANE_LEFT;
		} else if(x < 0.5f) {
			return USERTASK_RUNNING_LANE_TYPE.AT_LANE_CENTER;
		} else {
			return USERTASK_RUNNING_LANE_TYPE.AT_LANE_RIGHT;
		}
	}

	// Buses carry no type of their own; every other obstacle counts as a hurdle.
	private USERTASK_ACTION_TARGET_TYPE Convert(TomInGameObject.TYPE type) {
		return type == TomInGameObject.TYPE.None ? USERTASK_ACTION_TARGET_TYPE.AT_BUS : USERTASK_ACTION_TARGET_TYPE.AT_HURDLE;
	}

	public void NotifyTaskManager_OnJump(float x) {
		Debug.Log("TomInGameManager_NotifyTaskManager_OnJump++++++++++++++++++");
		taskManager.OnJump(Convert(x));
	}

	public void NotifyTaskManager_OnJumpOver(TomInGameObject.TYPE type) {
		Debug.Log("TomInGameManager_NotifyTaskManager_OnJumpOver++++++++++++++++++");
		taskManager.OnJumpOver(Convert(type));
	}

	public void NotifyTaskManager_OnRoll(float x) {
		Debug.Log("TomInGameManager_NotifyTaskManager_OnRoll++++++++++++++++++");
		taskManager.OnRoll(Convert(x));
	}

	/// <summary>
	/// The lane is converted from x and the target from the obstacle type in the same way as for
	/// jumps and jump-overs.
	/// </summary>
	public void NotifyTaskManager_OnBump(float x, TomInGameObject.TYPE type) {
		Debug.Log("TomInGameManager_NotifyTaskManager_OnBump++++++++++++++++++");
		taskManager.OnBump(Convert(x), Convert(type));
	}

	/// <summary>
	/// Spawns 30 coins 5 to 15 units ahead of the tag point, each with a small random offset. Each
	/// coin is tossed up and forward with some random spread and then magnetized to the runner. The
	/// task manager is credited with all 30 in a single call.
	/// </summary>
	public void OnTagged(Vector3 platformPos) {
		Debug.Log("TomInGameManager_OnTagged++++++++++++++++++");
		int tagCoinTotalCount = 30;
		for(int i = 0; i < tagCoinTotalCount; ++i) {
			PatternItemData rpData = PatternItemDataManager.Instance.GetPatternItemData(TomInGameObject.TYPE.Coin.ToString());
			var itemInst = DynamicPlatform.Instance.AddItem(rpData, platformPos + Vector3.forward * UnityEngine.Random.Range(5f, 15f)
			                                 + UnityEngine.Random.insideUnitSphere, TomInGameObject.TYPE.Coin);
			var coin = itemInst.GetComponent<TomInGameItem>();
			coin.AddForce(UnityEngine.Random.insideUnitSphere * 3 + Vector3.up * 5 + Vector3.forward * 10);
			coin.SetMagnetized(m_runner.transform, Vector3.zero);
		}

		UserTaskManager.Instance.OnObtainFriendCoin(tagCoinTotalCount);
	}
   
	public void OnStartPocket()
	{
		Debug.Log("TomInGameManager_OnStartPocket++++++++++++++++++");
		gameUIManager.OnStartGoldPocket();
    }

	/// <summary>
	/// Stores the flag in the running data, while Update reads the runner's IsGoldPocket to decide
	/// whether to count play time.
	/// </summary>
	public void SetGoldPocketState(bool isGoldPocket)
	{
		GameDataManager.Instance.RunningData.isGoldPocket = isGoldPocket;
	}

}
