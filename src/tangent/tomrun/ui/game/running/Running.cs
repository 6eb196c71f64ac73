/*
 * Drives the running-screen HUD. In Awake it subscribes to game, data, countdown, inventory and
 * weekly-event events, then keeps the score, multiplier, coin and weekly-item texts current and
 * forwards running-item events to InGameItemList. Open resets both item lists and refreshes every
 * text; Close hides the UI and leaves the back-button stack. While m_bTomDead is set by OnTomDead,
 * pause clicks and the back button do nothing; OnStartRunning and ContinueRunning clear it. A
 * coroutine shows the gold-pocket tap hint for two seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using tangent.tomrun.item;
using tangent.tomrun.ui.game.countdown;
using tangent.tomrun.data;

using tangent.gamelib;

namespace tangent.tomrun.ui.game.running
{
    public class Running : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
    {
        public GameObject i_objRunningUI;
        public GameObject i_objInputBlockForCountdown;


        public RectTransform i_rtfmScoreMultiplier;
        public Text i_txtScoreMultiplier;
        public RectTransform i_rtfmScore;
        public Text i_txtScore;
        public RectTransform i_rtfmCoin;
        public Text i_txtCoin;
        public Text i_txtWeeklyEventItemCount;

        public InGameItemList i_objInGameItemList;
        public StartingPointItemList i_objStartingPointItemList;

        public BoosterGauge i_objBoosterGauge;
        public GameObject i_objGoldPocketTap;

        /// <summary>
        /// True between OnTomDead and the next OnStartRunning or ContinueRunning. It blocks
        /// OnClick_Pause.
        /// </summary>
        private bool m_bTomDead;

        void Awake()
        {
            GameUIManager.OnStartRunning += OnStartRunning;

            Countdown.OnStartCountdown += OnStartResumeCountdown;
            Countdown.OnFinishCountdown += OnFinishResumeCountdown;

            GameUIManager.OnResumeRunning += OnResumeRunning;

            GameDataManager.OnChangeCoin += UpdateUI_Coin;

            GameDataManager.OnChangeScore += UpdateUI_Score;
            GameDataManager.OnChangeScoreMultiplier += UpdateUI_ScoreMultiplier;

            GameDataManager.OnObtainRunningItem_NeedTimeoutGauge += OnObtainRunningItem_NeedTimeoutGauge;
            GameDataManager.OnCancelRunningItem += OnCancelRunningItem;

            Inventory.Instance.EventManager.AddListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_USE_RIDE, OnUseVehicle );

            WeeklyEventManager.Event_OnObtainWeeklyEventItem += UpdateUI_WeeklyEventItemCount;

            // Within this class, only the countdown finish also hides this input blocker.
            i_objInputBlockForCountdown.SetActive(false);

            
        }

        public void OnStartRunning()
        {
            m_bTomDead = false;
            i_objStartingPointItemList.SetData();
        }

        public void OnStartResumeCountdown()
        {
            
        }

        public void OnFinishResumeCountdown()
        {
            i_objInputBlockForCountdown.SetActive(false);
        }

        public void Close()
        {
            BackButtonHandler.Instance.Pop( this );
            i_objRunningUI.SetActive(false);
        }

        public void Open()
        {
            Debug.Log("Running_Open============");

            // Registering here routes the back button to OnClick_BackButton, which acts like the
            // pause button.
            BackButtonHandler.Instance.Push( this, false );
            i_objRunningUI.SetActive(true);

            // Reset creates the list that InGameItemList needs before any item event arrives.
            i_objInGameItemList.Reset();
            i_objStartingPointItemList.Reset();
            UpdateUI_ScoreMultiplier();
            UpdateUI_Score();
            UpdateUI_Coin();
            UpdateUI_WeeklyEventItemCount();
        }

        public void OnClick_BackButton()
        {
            OnClick_Pause();
        }
        
        public void OnClick_Pause()
        {
            if(m_bTomDead) return;

            GameUIManager.Instance.OnClick_Pause();
        }

        public void OnResumeRunning()
        {
        }

        private void UpdateUI_ScoreMultiplier()
        {
            // The "00" format pads the multiplier to two digits, so 3 becomes "03". The width is
            // 36 per character plus 52, so 2 characters give 124 and "120" gives 160. The clamp
            // keeps the width at or above the two-character size.
            string strText = string.Format("{0:00}", GameDataManager.Instance.RunningData.ScoreMultiplier);
            i_txtScoreMultiplier.text = strText;
            int nLength = strText.Length;
            if(nLength < 2) nLength = 2;

            float fWidth = 36f * nLength + 52f;
            i_rtfmScoreMultiplier.sizeDelta = new Vector2(fWidth, i_rtfmScoreMultiplier.sizeDelta.y);
        }

        private void UpdateUI_Score()
        {
            string strText = GameDataManager.Instance.RunningData.Score.ToString();
            i_txtScore.text = strText;
            int nLength = strText.Length;

            // The width is 23 per digit plus 42, so a score of 12345 gives 157.
            float fWidth = 23f * nLength + 42f;
            i_rtfmScore.sizeDelta = new Vector2(fWidth, i_rtfmScore.sizeDelta.y);
        }

        // callbacks for GameDataManager
        public void OnObtainRunningItem_NeedTimeoutGauge(int nID, float fDuration)
        {
            // If this ID is already shown, AddItem restarts it instead of adding a second slot.
            i_objInGameItemList.AddItem(nID, fDuration);
        }

        public void OnCancelRunningItem(int nID)
        {
            i_objInGameItemList.CancelItem( nID );
        }

        // callback for Inventory
        public void OnUseVehicle(Item objItem, long lUseCount)
        {
            // The ride uses the running data's ride time as its duration and its ride cooltime as
            // the inhibit time. The remaining count is the ride count in the inventory when this
            // handler runs.
            float fDuration = GameDataManager.Instance.RunningData.RideTime;

            float fInhibitTime = GameDataManager.Instance.RunningData.RideCooltime;
            long lRemainCount = Inventory.Instance.GetItem(ITEM_PREDEFINED_ID.T_USE_RIDE).Count;
            i_objInGameItemList.AddItem(ITEM_PREDEFINED_ID.T_USE_RIDE, fDuration, fInhibitTime, lRemainCount);
        }

        /// <summary>
        /// Shows the ride slot in its disabled state with the same values. It has no effect if a
        /// ride slot is already shown.
        /// </summary>
        public void UseDisableVehicle()
        {
            float fDuration = GameDataManager.Instance.RunningData.RideTime;

            float fInhibitTime = GameDataManager.Instance.RunningData.RideCooltime;
            long lRemainCount = Inventory.Instance.GetItem(ITEM_PREDEFINED_ID.T_USE_RIDE).Count;
            i_objInGameItemList.AddDisableItem(ITEM_PREDEFINED_ID.T_USE_RIDE, fDuration, fInhibitTime, lRemainCount);
        }

        public void OnExpireRunningItem()
        {
            

        }

  
        public void UpdateUI_Coin()
        {
            string strText = GameDataManager.Instance.RunningData.Coin.ToString();
            i_txtCoin.text = strText;

            int nLength = strText.Length;

            // The width is 23 per digit plus 61, so 100 coins give 130.
            float fWidth =23f * nLength + 61f ;
            i_rtfmCoin.sizeDelta = new Vector2(fWidth, i_rtfmCoin.sizeDelta.y);

            
        }



        public void UpdateUI_WeeklyEventItemCount()
        {
            // Shows obtained over target, for example "3/10".
            i_txtWeeklyEventItemCount.text = string.Format("{0}/{1}", tangent.tomrun.data.WeeklyEventManager.Instance.ObtainItemCount, tangent.tomrun.data.WeeklyEventManager.Instance.TargetItemCount);
        }

        // tom brake call back
        public void OnTomDead()
        {
            m_bTomDead = true;
            StopRunning();
        }

        // game state control function 
        private void StopRunning()
        {
            // Running items are paused through the same handler used for a game pause. The
            // starting-point items are cleared, and ContinueRunning does not rebuild them.
            i_objInGameItemList.OnPause_Running();
            i_objStartingPointItemList.Reset();
        }

        public void ContinueRunning()
        {
            m_bTomDead = false;
            i_objInGameItemList.OnResume_Running();
        }


        public void OnStartGoldPocket()
        {
            StartCoroutine( AniGoldPocketTap() );
        }

        private IEnumerator AniGoldPocketTap()
        {
            i_objGoldPocketTap.SetActive( true );
            // WaitForSeconds uses scaled time, so the hint stays up longer when Time.timeScale is
            // below 1.
            yield return new WaitForSeconds(2f);
            i_objGoldPocketTap.SetActive( false );
        }
    }
}
