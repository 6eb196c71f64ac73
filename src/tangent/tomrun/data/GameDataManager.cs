/*
 * Holds the state of one run and relays it to the rest of the game. Instance creates the
 * singleton, whose constructor subscribes to inventory and weekly-event notifications. NewGame
 * builds a fresh RunningData and instant-item duration table. Methods called during the run then
 * update that data and raise static events that UI code listens to. FinishGame moves coins to the
 * inventory, records the top score and raises Event_OnFinishRunning. DataClear undoes the
 * subscriptions, empties most static events and drops the singleton, so the next Instance access
 * builds and subscribes a new one.
 */
using UnityEngine;
using tangent.tomrun.item;

namespace tangent.tomrun.data
{
	/// <summary>
	/// 게임진행 데이터를 저장, 보관한다.
	/// </summary>
	public class GameDataManager
	{
		public delegate void ON_CHANGE_COIN();
		/// <summary>
		/// The events are static, so listeners attach without an instance. After DataClear nulls
		/// them, listeners must attach again.
		/// </summary>
		public static event ON_CHANGE_COIN OnChangeCoin;

		public delegate void ON_CHANGE_SCORE();
		public static event ON_CHANGE_SCORE OnChangeScore;

		public delegate void ON_CHANGE_HIGH_SCORE();
		public static event ON_CHANGE_HIGH_SCORE OnChangeHighScore;

		public delegate void ON_CHANGE_SCORE_MULTIPLIER();
		public static event ON_CHANGE_SCORE_MULTIPLIER OnChangeScoreMultiplier;

		public delegate void ON_OBTAIN_RUNNINGITEM_NEED_TIMEOUT_GAUGE(int nID, float fDuration);
		public static event ON_OBTAIN_RUNNINGITEM_NEED_TIMEOUT_GAUGE	OnObtainRunningItem_NeedTimeoutGauge;

		public delegate void ON_CANCEL_RUNNINGITEM(int nID);
		public static event ON_CANCEL_RUNNINGITEM OnCancelRunningItem;

		public delegate void ON_FINISH_RUNNING();
		public static event ON_FINISH_RUNNING Event_OnFinishRunning;

		private static GameDataManager s_objSingleton;

		public static GameDataManager Instance
		{
			get 
			{
				if(null == s_objSingleton)
				{
					s_objSingleton = new GameDataManager();
				}

				return s_objSingleton;
			}
		}//(get)

		/// <summary>
		/// Null until NewGame. Most methods below use it without a check and so require NewGame
		/// first.
		/// </summary>
		private RunningData m_objRunningData;
		/// <summary>
		/// Set by FinishGame from MyInfo's top-score update and reset by NewGame.
		/// </summary>
		private bool m_bNewTopScore = false;
		private InstantItemDurationData[] m_aInstantItemDurationData = null;
		/// <summary>
		/// Maps each instant item ID to its duration at the player's current upgrade level, rebuilt
		/// on every NewGame.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, float> m_dicInstantItemDuration;

		/// <summary>
		/// Inventory and weekly-event listeners are attached once per instance; DataClear detaches
		/// them before it drops the instance.
		/// </summary>
		private GameDataManager()
		{
			// The inventory handlers can fire outside a run, so each handler checks that
			// RunningData exists.
			Inventory.Instance.EventManager.AddListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_MEGA_HEAD_START, OnUseMegaHeadStart);
			Inventory.Instance.EventManager.AddListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_2X_OBTAIN_START, OnUse2XObtainStart);
			Inventory.Instance.EventManager.AddListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_RIDE_TIME_BOOSTER, OnUseRideTimeBooster);
			Inventory.Instance.EventManager.AddListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_RIDE_COOLTIME_REDUCER, OnUseRideCooltimeReducer);

			// etc item event
			Inventory.Instance.EventManager.AddListener(InventoryEventType.ADD, ITEM_PREDEFINED_ID.S_MULTIPLY_SCORE, OnAdd_ScoreMultiplier_Base);

			WeeklyEventManager.Instance.OnWeeklyEventComplete += OnComplete_WeeklyEvent;
		}//

		
		#region Running Data
		public RunningData RunningData
		{
			get { return m_objRunningData; }
		}//(get)

		public bool NewTopScore
		{
			get { return m_bNewTopScore; }
		}//(get)

		public void DataClear()
		{
			Inventory.Instance.EventManager.RemoveListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_MEGA_HEAD_START, OnUseMegaHeadStart);
			Inventory.Instance.EventManager.RemoveListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_2X_OBTAIN_START, OnUse2XObtainStart);
			Inventory.Instance.EventManager.RemoveListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_RIDE_TIME_BOOSTER, OnUseRideTimeBooster);
			Inventory.Instance.EventManager.RemoveListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_RIDE_COOLTIME_REDUCER, OnUseRideCooltimeReducer);
			Inventory.Instance.EventManager.RemoveListener(InventoryEventType.ADD, ITEM_PREDEFINED_ID.S_MULTIPLY_SCORE, OnAdd_ScoreMultiplier_Base);
			WeeklyEventManager.Instance.OnWeeklyEventComplete -= OnComplete_WeeklyEvent;

			// Listeners of these events must attach again to the instance made after this call.
			OnChangeCoin = null;
			OnChangeScore = null;
			OnChangeScoreMultiplier = null;

			OnObtainRunningItem_NeedTimeoutGauge = null;
			OnCancelRunningItem = null;

			Event_OnFinishRunning = null;

			// Later Instance access builds a new manager whose constructor attaches the listeners
			// again.
			s_objSingleton = null;
		}//

		public void NewGame()
		{
			// The starting score multiplier base is the number of S_MULTIPLY_SCORE items owned.
			m_objRunningData = new RunningData( Inventory.Instance.GetItemCount(ITEM_PREDEFINED_ID.S_MULTIPLY_SCORE), 1f );
			m_bNewTopScore = false;

			// Durations are taken at the start of each run, so upgrades bought between runs apply
			// to the next one.
			GenerateInstantItemDurationData();
		}//

		private void GenerateInstantItemDurationData()
		{
			m_dicInstantItemDuration = new System.Collections.Generic.Dictionary<int, float>();

			// Instant item i is paired with upgrade item i. With an example instant start of 100
			// and upgrade start of 200, i = 2 pairs item 102 with upgrade 202.
			for(int i=0; i<Item.GetInstantItemCount(); i++)
			{
				int nID = i + Item.GetInstantItemStartIndex();				
				int nUpgradeID = i + Item.GetUpgradeItemStartIndex();				

				// The upgrade item's count serves as the upgrade level looked up in the duration
				// table.
				Item item = Inventory.Instance.GetItem(nUpgradeID);
				// A missing table row gives 0 after the table logs an error.
				float fDration = InstantItemDurationDataManager.Instance.GetDuration(nID, item.Count);
				m_dicInstantItemDuration.Add(nID, fDration);
			}//
		}//


		public float GetInstantItemDuration(int nID)
		{
			// Throws KeyNotFoundException for IDs outside the instant item range or before
			// NewGame.
			return m_dicInstantItemDuration[nID];
		}//


		public void PauseRunning()
		{
			m_objRunningData.PauseRunning();
		}//

		public void ResumeRunning()
		{
			m_objRunningData.ResumeRunning();
		}//

		// For running score
		public void AddRunningScore(float fDeltaDistance)
		{
			// Called per distance step, so score listeners fire on every step.
			m_objRunningData.AddScore(fDeltaDistance);

			if(OnChangeScore != null)
			{
				OnChangeScore();
			}//if

			// The check runs on every call, so OnBreakMyTopScore is called again on each step
			// while the score stays above the top score.
			if(m_objRunningData.Score > MyInfo.Instance.MyTopScore)
			{
				UserTaskManager.Instance.OnBreakMyTopScore();
			}//if
		}//

		private void DispatchEvent_ChangeScoreMultiplier()
		{
			if(OnChangeScoreMultiplier != null)
			{
				OnChangeScoreMultiplier();
			}//
		}//

		public void OnAdd_ScoreMultiplier_Base(Item objItem, long lAdded)
		{
			if(m_objRunningData != null)
			{
				// Items added mid-run raise the base by the added amount at once.
				m_objRunningData.Add_ScoreMultiplierBase( lAdded );

				// 이벤트는.. Visible 한 것들만
				DispatchEvent_ChangeScoreMultiplier();
			}//
		}//

		public void OnUseMegaHeadStart(Item objItem, long lUseCount)
		{
			if(m_objRunningData != null)
			{
				m_objRunningData.AddMegaHeadStart(lUseCount);
			}//
		}//

		public float GetMegaHeadStartDuration()
		{
			return m_objRunningData.GetMegaHeadStartDuration();
		}//

		public void OnUse2XObtainStart(Item objItem, long lUseCount)
		{
			// 2X까지만 허용.. 4X이상은 되지 않도록..
			if(m_objRunningData != null)
			{
				// The use count is ignored, and each call doubles the base once.
				m_objRunningData.Multiply_ScoreMultiplierBase(2);

				// 이벤트는.. Visible 한 것들만
				DispatchEvent_ChangeScoreMultiplier();
			}//
		}//

		public void OnUseRideTimeBooster(Item objItem, long lUseCount)
		{
			if(m_objRunningData != null)
			{
				m_objRunningData.AddRideTimeBooster(lUseCount);
			}//
		}//

		public void OnUseRideCooltimeReducer(Item objItem, long lUseCount)
		{
			if(m_objRunningData != null)
			{
				// The use count is ignored here as well.
				m_objRunningData.UseRideCooltimeReducer();
			}//
		}//


		public void AddCoin(int nAddCoin = 1)
		{
			// Any COIN_2X_OBTAIN owned doubles every coin gain, including the gold pocket and
			// special coin paths below.
			if(Inventory.Instance.GetItemCount(ITEM_PREDEFINED_ID.COIN_2X_OBTAIN) > 0)
			{
				// 2X 조합
				nAddCoin *= 2;
			}//if

			m_objRunningData.AddCoin(nAddCoin);

			UserTaskManager.Instance.OnObtainItem((int)ITEM_PREDEFINED_ID.COIN, nAddCoin);

			// The vacuum cleaner's state is checked after the coin is added. Only coins gathered while
			// it is VALID count toward the vacuum-cleaner task.
			bool bExistedVacuumCleaner = (m_objRunningData.GetRunningItemState((int)ITEM_PREDEFINED_ID.II_VACUUM_CLEANER) == RunningData.RunningItemState.State.VALID);
			if(bExistedVacuumCleaner)
			{
				UserTaskManager.Instance.OnObtainCoinByVaccumCleaner(nAddCoin);
			}//


			if(OnChangeCoin != null)
			{
				OnChangeCoin();
			}//if
		}//

		public void AddGoldPocketCoin(int nAddGoldPocketCoin)
		{
			AddCoin(nAddGoldPocketCoin);
		}//

		public void AddSpecialCoin(int nAddSpecialCoin = 1)
		{
			// One special coin is worth five coins, so AddSpecialCoin(1) adds 5, or 10 with
			// COIN_2X_OBTAIN owned.
			AddCoin(nAddSpecialCoin * 5);
		}//

		public bool TryRide()
		{
			// Riding is refused outside the RUNNING state or before NewGame.
			if(m_objRunningData == null || m_objRunningData.CurrentState != RunningData.State.RUNNING)
			{
				return false;
			}//if

			bool bResult = m_objRunningData.CanRide();
			if(bResult == true)
			{
				// The ride item is consumed only after RunningData allows riding. A failed consume
				// leaves the item state unchanged and returns false.
				bResult = Inventory.Instance.ConsumeItem(ITEM_PREDEFINED_ID.T_USE_RIDE);
				if(bResult == true)
				{
					// The ride is marked VALID before the block check, so the check sees the
					// active ride.
					m_objRunningData.SetRunningItemState((int)ITEM_PREDEFINED_ID.T_USE_RIDE, RunningData.RunningItemState.State.VALID);
					
					// 블럭 된 것이 있는지 한번 체크..
					m_objRunningData.CheckBlockRunningItem();
				}//if
			}//if

			return bResult;
		}//

		public void ObtainRunningItem(int nID)
		{
			// Marks any item VALID; the duration lookup below also requires nID to be an instant
			// item when a gauge listener is attached.
			m_objRunningData.SetRunningItemState(nID, RunningData.RunningItemState.State.VALID);

			// II_2X_OBTAIN also changes the score multiplier, so the multiplier display is refreshed.
			if(nID == (int)ITEM_PREDEFINED_ID.II_2X_OBTAIN)
			{
				// 점수 2배의 경우,, 특별히 배율 상태를 갱신
				m_objRunningData.SetScoreMultiplierItem(true);

				DispatchEvent_ChangeScoreMultiplier();
			}//if

			if(OnObtainRunningItem_NeedTimeoutGauge != null)
			{
				// The gauge uses the duration fixed at NewGame for this run.
				OnObtainRunningItem_NeedTimeoutGauge(nID, m_dicInstantItemDuration[nID]);
			}//if
		}//

		/// <summary>
		/// Ends an item when its time runs out without raising OnCancelRunningItem.
		/// </summary>
		public void ExpireRunningItem(int nID)
		{
			InvalidateRunningItem(nID);

			// Only II_2X_OBTAIN turns the multiplier flag off again.
			if(nID == (int)ITEM_PREDEFINED_ID.II_2X_OBTAIN)
			{
				// 점수 2배의 경우,, 특별히 배율 상태를 갱신
				m_objRunningData.SetScoreMultiplierItem(false);

				DispatchEvent_ChangeScoreMultiplier();
			}//if
		}//

		public void FinishInhibitItem(int nID)
		{
			// Sets INVALID directly, which also ends the INHIBIT state that InvalidateRunningItem
			// gives the ride.
			m_objRunningData.SetRunningItemState(nID, RunningData.RunningItemState.State.INVALID);
		}//

		public void CancelRunningItem(int nID)
		{
			// Unlike ExpireRunningItem, this path leaves the score multiplier flag as it is.
			InvalidateRunningItem(nID);

			// 취소하는 즉시 디스팻치!
			if(OnCancelRunningItem != null)
			{
				OnCancelRunningItem(nID);
			}//if
		}//

		/// <summary>
		/// T_USE_RIDE (the ride) goes to INHIBIT rather than INVALID, which keeps it blocked until
		/// FinishInhibitItem runs.
		/// </summary>
		private void InvalidateRunningItem(int nID)
		{
			if(nID == (int)ITEM_PREDEFINED_ID.T_USE_RIDE)
			{
				m_objRunningData.SetRunningItemState(nID, RunningData.RunningItemState.State.INHIBIT);
			}
			else
			{
				m_objRunningData.SetRunningItemState(nID, RunningData.RunningItemState.State.INVALID);
			}//if~else
		}//

		public bool RunningItemValidity(int nID)
		{
			bool bValidity = false;

			RunningData.RunningItemState item = m_objRunningData.GetRunningItem(nID);
			// An item that is missing, not VALID or blocked counts as invalid.
			if(item != null && item.CurrentState == RunningData.RunningItemState.State.VALID && item.IsBlocked == false)
			{
				bValidity = true;
			}//if

			return bValidity;
		}//
		
		public RunningData.RunningItemState GetRunningItemState(int nID)
		{
			return m_objRunningData.GetRunningItem(nID);
		}//

		
		// 조건들.. 
		// 1. 이번 주 이벤트를 완료하지 못한 경우..
		// 2. 위클리 이벤트 기간이 현재 주와 같은 경우
		public bool CanGenerateWeeklyEventItem()
		{
			bool bDone = WeeklyEventManager.Instance.IsDone;
			// The item appears only while this week's event is unfinished and the real-time week
			// still equals the week recorded in RunningData.
			bool bScoreTime = (WeeklyEventManager.Instance.CurrentWeekNumber_Realtime == m_objRunningData.WeeklyEventWeekNumber);

			return ((bDone == false) && (bScoreTime == true));
		}//

		public void OnComplete_WeeklyEvent()
		{
			// Raised by WeeklyEventManager through the subscription made in the constructor.
			m_objRunningData.IsCompleteWeeklyEvent = true;
		}//

        /// <summary>
        /// 톰이랑 부딪혔을 때 호출
        /// </summary>
		public void TomDead()
		{
			m_objRunningData.TomDead();
		}//

		public void FinishGame()
		{
			// Runs first so listeners of Event_OnFinishRunning can read NewTopScore.
			m_bNewTopScore = MyInfo.Instance.SetMyTopScore(this.ResultScore);

			// Game 종료 후, 획득한 Coin을 Inventory에 저장.
			Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.COIN, m_objRunningData.Coin);
			// The total score is reported as int.
			GameCenterManager.Instance.ReportScore((int)this.ResultScore);

			Debug.Log(this.ResultScore + "========555555");

			// Raised last, after coins and score are stored.
			if(Event_OnFinishRunning != null)
			{
				Event_OnFinishRunning();
			}//if
		}//

		public long ResultScore
		{
			// The final score is distance score plus coin score.
			get { return m_objRunningData.Score + m_objRunningData.CoinScore; }
		}//(get)

		public bool ContinueRunning()
		{// 이어하기 필요한 아이템 만큼 없을 경우(return false)

			// KeyForContinue peanuts are needed. If too few are owned, the call returns false and
			// the run is not continued.
			bool bConsumeResult = Inventory.Instance.ConsumeItem(ITEM_PREDEFINED_ID.PEANUT, m_objRunningData.KeyForContinue);
			if(bConsumeResult == true)
			{
				// 일단 이어하게 한다.
				m_objRunningData.Continue();
			}//if

			return bConsumeResult;
		}//

		public void CloseGame()
		{
			m_objRunningData.CloseGame();
		}//
		#endregion
	}//class
}//namespace
