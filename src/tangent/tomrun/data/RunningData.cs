/*
 * Holds the state of one run: play state, score and coins, continue cost, booster effects, and
 * per-item running states with block flags. Score is kept as a value times 100 and divided back
 * when read, and the multiplier combines a base value with an item factor of 1 or 2. Item states
 * are set through SetRunningItemState, which re-evaluates a static blocker table in an unblocking
 * pass followed by a blocking pass and reports each block through Event_OnRunningItemBlock. The
 * constructor takes the continue cost, weekly event values and target score from other managers.
 */
using System;
using System.Collections.Generic;
using tangent.tomrun.item;

namespace tangent.tomrun.data
{
    public class RunningData
    {
        public delegate void ON_RUNNINGITEM_BLOCK(int nID, bool bBlocked);
        /// <summary>
        /// Raised with the blocked item's ID and its block flag each time a block is set, even when
        /// the flag doesn't change.
        /// </summary>
        public static event ON_RUNNINGITEM_BLOCK Event_OnRunningItemBlock;

        public enum State
        {
            NOT_IN_GAME,
            RUNNING,
            PAUSE,
            DEAD,

            MAX
        }
        private State m_eState;
        public State CurrentState { get { return m_eState; } }

        // 기본 점수 배율
        private long m_lScoreMultiplier_Base;
        public long ScoreMultiplier_Base { get { return m_lScoreMultiplier_Base; } }

        // 아이템에 의한 점수 배율
        private int m_nScoreMultiplier_Item;

        // 실제 점수 계산용 점수
        private long m_lAmplifiedScore;

        // 거리에 따른 점수 증가 배율
        private float m_fScoreDelta;

        /// <summary>
        /// Base multiplier times the item factor: base 3 with the item on gives 6.
        /// </summary>
        public long ScoreMultiplier { get { return m_lScoreMultiplier_Base * m_nScoreMultiplier_Item; } }
        /// <summary>
        /// Integer division drops the fraction of the x100 score: 1299 stored reads as 12.
        /// </summary>
        public long Score { get { return m_lAmplifiedScore / 100; } }

        private long m_lMegaHeadStartCount;
        private long m_lRideTimeBoosterCount;
        private bool m_bUseRideCooltimeReducer;
        
        // 획득한 코인
        private long m_lCoin;

        // 타겟 스코어
        private long m_lTargetScore;
        /// <summary>
        /// Never lower than the current score, so once the run passes the top score the target
        /// tracks the score.
        /// </summary>
        public long TargetScore { get { return m_lTargetScore > Score ? m_lTargetScore : Score; } }
        public long Coin { get { return m_lCoin; } }
        /// <summary>
        /// Uses only the base multiplier; the item factor doesn't apply to coins.
        /// </summary>
        public long CoinScore { get { return Coin * ScoreMultiplier_Base; } }
        public long KeyForContinue { get { return m_lKeyForContinue; } }

        /// <summary>
        /// Starts at the first-continue config value and grows by the more-continue value on each
        /// Continue.
        /// </summary>
        private long m_lKeyForContinue;
        private const string configKeyContinueFirst = "Game_Countinue_First";
        private const string configKeyContinueMore = "Game_Countinue_More";

        // 위클리 이벤트
        private int m_nWeeklyEventWeekNumber;
        public int WeeklyEventWeekNumber { get { return m_nWeeklyEventWeekNumber; } }

        private int m_nWeeklyEventRaiseCount;
        public int WeeklyEventRaiseCount { get { return m_nWeeklyEventRaiseCount; } }

        // 주간 이벤트 완주여부(중간에 죽고 부활하는 경우도 가능)
        private bool m_bCompleteWeeklyEvent;
        public bool IsCompleteWeeklyEvent { get { return m_bCompleteWeeklyEvent; } set { m_bCompleteWeeklyEvent = value; } }

        // 부스터 로직
        private Dictionary<int, RunningItemState> m_dicRunningItemState;
        // 라이딩 중 먹을 수 없는 아이템들
        // <BlockerID, 자신이 BlockerID에 의해 Block되는 ID List>
        private static Dictionary<int, int[]> s_dicBlockRunningItemList = new Dictionary<int, int[]>()
                                                                             {
                                                                                 { (int)ITEM_PREDEFINED_ID.T_RIDE_COOLTIME_REDUCER, new[] { (int)ITEM_PREDEFINED_ID.T_SUPER_JUMP, (int)ITEM_PREDEFINED_ID.T_USE_RIDE } },
                                                                                 { (int)ITEM_PREDEFINED_ID.T_USE_RIDE, new[] { (int)ITEM_PREDEFINED_ID.T_SUPER_JUMP } }
                                                                             };

        // 보유
        public bool isGoldPocket {get;set;}
        
        /// <summary>
        /// Base 30 plus 5 for the first booster and 1 for each further one: 3 boosters give 30 + 5
        /// + 2 = 37.
        /// </summary>
        public float RideTime
        {
            get
            {
                float fBase = 30.0f;
                float fBonus = 0.0f;

                if (0 < m_lRideTimeBoosterCount)
                {
                    fBonus = 5.0f;
                    fBonus += 1.0f * (m_lRideTimeBoosterCount - 1);
                }

                return fBase + fBonus;
            }
        }

        /// <summary>
        /// The reducer is a flag, so using it again changes nothing: 1.5 with it, 5 without.
        /// </summary>
        public float RideCooltime
        {
            get
            {
                if (m_bUseRideCooltimeReducer)
                {
                    return 1.5f;
                }
                return 5f;
            }
        }

        void ChangeState(State eState)
        {
            m_eState = eState;
        }

        /// <summary>
        /// A new run starts RUNNING with item factor 1, zero score and coins, and no item states.
        /// </summary>
        public RunningData(long lScoreMultiplier, float fScoreDelta = 1.0f)
        {
            ChangeState(State.RUNNING);

            m_lScoreMultiplier_Base = lScoreMultiplier;
            m_nScoreMultiplier_Item = 1;

            m_lAmplifiedScore = 0;

            m_fScoreDelta = fScoreDelta;

            m_lMegaHeadStartCount = 0;
            m_lRideTimeBoosterCount = 0;

            m_bUseRideCooltimeReducer = false;

            m_lCoin = 0;

            m_lKeyForContinue = EtcConfigManager.Instance.GetInteger(configKeyContinueFirst);

            // 위클리 이벤트
            m_nWeeklyEventWeekNumber = WeeklyEventManager.Instance.CurrentWeekNumber_WithExpireCheck;
            // Weekly event values are copied here, so later changes in WeeklyEventManager don't
            // reach this run.
            m_nWeeklyEventRaiseCount = WeeklyEventManager.Instance.RaiseCount;
            m_bCompleteWeeklyEvent = false;

            // The target starts at the stored top score.
            m_lTargetScore = MyInfo.Instance.MyTopScore;

            m_dicRunningItemState = new Dictionary<int, RunningItemState>();
        }

        public void PauseRunning()
        {
            ChangeState(State.PAUSE);
        }

        public void ResumeRunning()
        {
            ChangeState(State.RUNNING);
        }

        public void TomDead()
        {
            ChangeState(State.DEAD);
        }

        /// <summary>
        /// Each continue raises the next one's cost: with a first value of 1 and a more value of 2,
        /// KeyForContinue reads 1, then 3, then 5.
        /// </summary>
        public void Continue()
        {
            ChangeState(State.RUNNING);

            m_lKeyForContinue += EtcConfigManager.Instance.GetInteger(configKeyContinueMore);
        }

        public void CloseGame()
        {
            ChangeState(State.NOT_IN_GAME);
        }

        public void Add_ScoreMultiplierBase(long lValue)
        {
            m_lScoreMultiplier_Base = m_lScoreMultiplier_Base + lValue;
        }

        public void Multiply_ScoreMultiplierBase(int nValue)
        {
            m_lScoreMultiplier_Base = m_lScoreMultiplier_Base * nValue;
        }

        public void SetScoreMultiplierItem(bool bOn)
        {
            // The item factor is only ever 1 or 2, so repeated calls don't stack.
            m_nScoreMultiplier_Item = (bOn == false ? 1 : 2);
        }

        public void AddMegaHeadStart(long lCount)
        {
            m_lMegaHeadStartCount += lCount;
        }
        /// <summary>
        /// The base duration covers the first head start and the delta each extra one: 3 head
        /// starts give base + 2 x delta, and none gives 0.
        /// </summary>
        public float GetMegaHeadStartDuration()
        {
            float ret = 0;

            if (0 < m_lMegaHeadStartCount)
            {
                ret += EtcConfigManager.Instance.GetFloat("MegaHeadStartDuration_Base");
            }

            if (0 < m_lMegaHeadStartCount-1)
            {
                ret += EtcConfigManager.Instance.GetFloat("MegaHeadStartDuration_Delta") * (m_lMegaHeadStartCount-1);
            }

            return ret;
        }

        public void AddRideTimeBooster(long lCount)
        {
            m_lRideTimeBoosterCount += lCount;
        }

        public void UseRideCooltimeReducer()
        {
            m_bUseRideCooltimeReducer = true;
        }

        public void AddScore(float fDeltaDistance)
        {
            // Truncates toward zero after scaling by 100: score delta 1.0, multiplier 6 and
            // distance 0.5 add 300, which reads as 3 points.
            long lDelta = (long)(m_fScoreDelta * ScoreMultiplier * fDeltaDistance * 100);

            // 스코어 (실제는 x100 값)
            m_lAmplifiedScore += lDelta;
        }

        public void AddCoin(long lAdd = 1)
        {
            m_lCoin += lAdd;
        }

        /// <summary>
        /// Creates the entry on first use and keeps the same object, block flag included,
        /// afterwards; then both block passes run over all items.
        /// </summary>
        public void SetRunningItemState(int nID, RunningItemState.State eState)
        {
            if (m_dicRunningItemState.ContainsKey(nID))
            {
                m_dicRunningItemState[nID].SetState(eState);
            }
            else
            {
                m_dicRunningItemState.Add(nID, new RunningItemState(eState));
            }

            CheckBlockRunningItem();
        }

        /// <summary>
        /// Returns null for items never set; GetRunningItemState maps that to INVALID.
        /// </summary>
        public RunningItemState GetRunningItem(int nID)
        {
            RunningItemState state = null;

            if (m_dicRunningItemState.ContainsKey(nID))
            {
                state = m_dicRunningItemState[nID];
            }

            return state;
        }

        public RunningItemState.State GetRunningItemState(int nID)
        {
            RunningItemState state = GetRunningItem(nID);

            if (state != null)
            {
                return state.CurrentState;
            }

            return RunningItemState.State.INVALID;
        }

        // 현재 라이딩할 수 있는 상황인지
        public bool CanRide()
        {
            // Any state other than INVALID, INHIBIT included, on the ride or the cooltime reducer
            // rules out riding; items never set count as INVALID.
            if (GetRunningItemState((int)ITEM_PREDEFINED_ID.T_USE_RIDE) != RunningItemState.State.INVALID
                || GetRunningItemState((int)ITEM_PREDEFINED_ID.T_RIDE_COOLTIME_REDUCER) != RunningItemState.State.INVALID)
            {
                return false;
            }

            return true;
        }

        public void CheckBlockRunningItem()
        {
            // Unblocking runs first so an item with two blockers stays blocked while either is
            // VALID: with T_USE_RIDE INVALID and the reducer VALID, T_SUPER_JUMP is cleared in the
            // first pass and set again in the second.
            CheckBlockRunningItem_Unblocking();
            CheckBlockRunningItem_Blocking();
        }

        private void CheckBlockRunningItem_Unblocking()
        {
            _CheckBlockRunningItem(false);
        }

        private void CheckBlockRunningItem_Blocking()
        {
            _CheckBlockRunningItem(true);
        }

        /// <summary>
        /// Visits every tracked item that is a blocker in the static table and applies its state to
        /// each item it blocks.
        /// </summary>
        private void _CheckBlockRunningItem(bool bBlocking)
        {
            foreach (var nID in m_dicRunningItemState.Keys)
            {
                int[] arrBlockID = null;
                if (s_dicBlockRunningItemList.TryGetValue(nID, out arrBlockID))
                {
                    var eState = m_dicRunningItemState[nID].CurrentState;

                    foreach (int nBlockedID in arrBlockID)
                    {
                        BlockRunningItem(nID, eState, nBlockedID, bBlocking);
                    }
                }
            }
        }

        private void BlockRunningItem(int nBlockerID, RunningItemState.State eBlockerState, int nBlockedID, bool bBlocking)
        {
            // 라이딩이 시작되지 않았다면 리턴
            RunningItemState blocked = null;
            // Blocked items not yet tracked, or in INVALID, are left alone.
            if (!m_dicRunningItemState.TryGetValue(nBlockedID, out blocked))
            {
                return;
            }
            if (blocked.CurrentState == RunningItemState.State.INVALID)
            {
                return;
            }

            // 특정 조건일 때는 블록해제되면 안 된다.
            // 라이딩 중에 점프 라이딩쿨 아이템을 먹어도 라이딩중에는 점프가 예약되어야한다.
            // 점프 시작이 라이딩 중지로 블록해제되면 안됨
            if (nBlockerID == (int)ITEM_PREDEFINED_ID.T_USE_RIDE && nBlockedID == (int)ITEM_PREDEFINED_ID.T_SUPER_JUMP)
            {
                // The ride blocks super jump only while the current vehicle has SuperJump among
                // its active skills.
                if (!MyInfo.Instance.CurrentVehicleState.ActiveSkillList.Contains(VehicleSkillType.SuperJump))
                {
                    return;
                }
            }

            bool bSwitchOn;
            switch (eBlockerState)
            {
                // An inactive blocker lifts the block, and only in the unblocking pass.
                case RunningItemState.State.INVALID:
                case RunningItemState.State.INHIBIT:
                    //  블러킹과 안맞으면 리턴
                    if (bBlocking)
                    {
                        return;
                    }

                    bSwitchOn = false;
                    break;

                case RunningItemState.State.VALID:
                    //  Blocking 물었는데 켜져있으면 블러킹 상황이므로 On상태를 유지
                    //  Unblocking 물었는데 켜져있으면 무시
                    if (bBlocking)
                    {
                        bSwitchOn = true;
                    }
                    else
                    {
                        return;
                    }
                    break;

                default:
                    return;
            }

            blocked.SetBlock(bSwitchOn);

            if (Event_OnRunningItemBlock != null)
            {
                Event_OnRunningItemBlock(nBlockedID, bSwitchOn);
            }
        }

        /// <summary>
        /// Per-item state with a block flag; new entries start unblocked, and SetState leaves the
        /// flag as it is.
        /// </summary>
        public class RunningItemState
        {
            public enum State
            {
                INVALID,
                VALID,
                INHIBIT,

                MAX
            }
            private State m_eState;
            public State CurrentState { get { return m_eState; } }

            private bool m_bBlock;
            public bool IsBlocked { get { return m_bBlock; } }

            public RunningItemState(State eState)
            {
                m_eState = eState;
                m_bBlock = false;
            }

            public void SetState(State eState)
            {
                m_eState = eState;
            }

            public void SetBlock(bool bBlocked)
            {
                m_bBlock = bBlocked;
            }
        }
    }
}
