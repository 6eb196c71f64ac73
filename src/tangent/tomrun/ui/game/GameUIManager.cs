/*
 * Coordinates the in-game UI and the run lifecycle. It opens and closes the game canvas, starts
 * runs, and routes pause, resume, continue and finish through GameDataManager, announcing each
 * step through static events that panels such as Pause subscribe to. A start goes from StartGame
 * to OnStartRunning one frame later. A death goes from OnTomDead to the continue popup, then to
 * either TryContinue or FinishRunning, which opens the Result panel. Resume takes two steps: the
 * pause panel asks for a countdown, and Countdown.OnFinishCountdown calls back into Resume.
 */
using tangent.tomrun.data;
using tangent.tomrun.item;
using tangent.tomrun.sound;
using UnityEngine;
using tangent.tomrun.ui.popup;
using tangent.tomrun.ui.game.countdown;
using tangent.tomrun.ui.game.pause;
using tangent.tomrun.ui.game.running;
using tangent.tomrun.ui.game.result;
using UnityEngine.UI;
using System.Collections;

namespace tangent.tomrun.ui.game
{
	public class GameUIManager : MonoBehaviour
	{
		public delegate void ON_START_RUNNING();
		public delegate void ON_CONTINUE_RUNNING();
		public delegate void ON_RESUME_RUNNING();
		public delegate void ON_PAUSE_RUNNING();
		public delegate void ON_FINISH_RUNNING();
        public delegate void ON_EXPIRE_RUNNING_ITEM(int nID);

		/// <summary>
		/// Static, so subscribers register without a reference to the manager; they outlive any one
		/// instance and are emptied only by DataClear.
		/// </summary>
		public static event ON_START_RUNNING OnStartRunning;
        public static event ON_CONTINUE_RUNNING OnContinueRunning;
		public static event ON_RESUME_RUNNING OnResumeRunning;
		public static event ON_PAUSE_RUNNING OnPauseRunning;
		public static event ON_FINISH_RUNNING OnFinishRunning;
        public static event ON_EXPIRE_RUNNING_ITEM OnExpireRunningItem;

		public GameObject i_cvsGame;
		public Running i_objRunningUI;
		public Continue i_objContinue;
		public Pause i_objPauseUI;
		public Countdown i_objCountdown;
        public Result i_objResultUI;

		/// <summary>
		/// Set in Awake and cleared in DataClear; Pause and Result reach the manager through it.
		/// </summary>
		public static GameUIManager Instance;

        private void Awake ()
		{
            foreach (Text text in i_objResultUI.GetComponentsInChildren<Text>(true))
            {
                Debug.Log(text.text + "=========9999999999999999=22222");
            }

            Debug.Log("GameUIManager_Awake============");
            Instance = this;
            // Resume depends on this subscription: OnClick_Resume only starts the countdown, and
            // the countdown's finish event is what calls Resume.
            Countdown.OnFinishCountdown += OnFinish_ResumeCountdown;
		}

		/// <summary>
		/// Drops every subscriber of the six static events and the Instance reference, so any panel
		/// that still needs them must subscribe again.
		/// </summary>
		public void DataClear ()
		{
            Debug.Log("GameUIManager_DataClear============");
            OnStartRunning = null;
            OnContinueRunning = null;
            OnResumeRunning = null;
			OnPauseRunning = null;
			OnFinishRunning = null;
            OnExpireRunningItem = null; 
			Instance = null;
		}

		public void OpenGameUI ()
		{
            Debug.Log("GameUIManager_OpenGameUI============");
			i_cvsGame.SetActive(true);
		}

		public void CloseGameUI ()
		{
            Debug.Log("GameUIManager_CloseGameUI============");
			if (i_objRunningUI.i_objRunningUI.activeSelf)
			{
				i_objRunningUI.Close();
			}
			
			i_cvsGame.SetActive(false);
		}

		public void StartGame (bool bRestart)
		{
            Debug.Log("GameUIManager_StartGame============");
            // Preference updates stay inhibited during the run; OnTomDead allows them again and
            // TryContinue inhibits them once more.
            PlayerPrefsManager.Instance.Inhibit_UpdatePlayerPrefs();

            // On restart the running UI is closed before it is reopened; a first start opens it
            // directly.
            if (bRestart)
			{
				i_objRunningUI.Close();
			}
			
			i_objRunningUI.Open();
			// The pause and result panels are hidden with CloseForce, which does not pop the
			// back-button stack.
			i_objPauseUI.CloseForce();
			i_objCountdown.Close();
			i_objResultUI.CloseForce();
            UserTaskManager.Instance.OnStartRunning();
			StartCoroutine(WaitAndStartRunning());
		}

        /// <summary>
        /// Delays OnStartRunning by one frame, so subscribers get the event only after the UI
        /// opened in StartGame has had a frame.
        /// </summary>
        private IEnumerator WaitAndStartRunning()
        {
            yield return null;
            Debug.Log("GameUIManager_WaitAndStartRunning============");
            StartRunning();
            yield return null;
        }

		private void StartRunning ()
		{
            Debug.Log("GameUIManager_StartRunning============");
			if (OnStartRunning != null)
			{
				OnStartRunning();
			}
		}

		public void OnClick_Pause ()
		{
            Debug.Log("GameUIManager_OnClick_Pause============");
			Pause();
		}

		/// <summary>
		/// Shared by the pause button and OnApplicationPause: it marks the run paused in
		/// GameDataManager, then raises OnPauseRunning, which Pause uses to show its panel.
		/// </summary>
		private void Pause ()
		{
            Debug.Log("GameUIManager_Pause============");
			GameDataManager.Instance.PauseRunning();

			if (OnPauseRunning != null)
			{
				OnPauseRunning();
			}
		}

		/// <summary>
		/// Only starts the resume countdown; the run stays paused until OnFinish_ResumeCountdown
		/// fires.
		/// </summary>
		public void OnClick_Resume ()
		{
            Debug.Log("GameUIManager_OnClick_Resume============");
			i_objCountdown.StartResumeCountDown();
		}

		public void OnFinish_ResumeCountdown ()
		{
            Debug.Log("GameUIManager_OnFinish_ResumeCountdown============");
			Resume();
		}

		private void Resume ()
		{
            Debug.Log("GameUIManager_Resume============");
			GameDataManager.Instance.ResumeRunning();

			if (OnResumeRunning != null)
			{
				OnResumeRunning();
			}
		}

		public void AddRunningScore (float fDeltaDistance)
		{
			GameDataManager.Instance.AddRunningScore(fDeltaDistance);
		}

		public void OnNearMiss ()
		{

		}

		public void ObtainItem (ITEM_PREDEFINED_ID eID)
		{
            ObtainItem((int)eID);
		}

		/// <summary>
		/// Routes a picked-up item by id, then reports it to UserTaskManager with a count of one in
		/// every case, even for ids that match no branch.
		/// </summary>
		public void ObtainItem (int nID)
		{
			Debug.Log("GameUIManager_ObtainItem============");
			Debug.Log("Obtain Running Item : " + nID);

			// Timed running items and any id in the instant range go to GameDataManager. The range
			// is half-open: with a start of 100 and a count of 5, ids 100 through 104 match and
			// 105 does not.
			if (nID == (int)ITEM_PREDEFINED_ID.INVINCIBLE_RUN ||
				nID == (int)ITEM_PREDEFINED_ID.COIN_2X_OBTAIN ||
				nID == (int)ITEM_PREDEFINED_ID.COIN_3X_OBTAIN ||
				nID == (int)ITEM_PREDEFINED_ID.MAGNETIZED_FOR_COIN ||
				(nID >= Item.GetInstantItemStartIndex() && nID < Item.GetInstantItemStartIndex() + Item.GetInstantItemCount()))
			{
				GameDataManager.Instance.ObtainRunningItem(nID);
			}
			else if (nID == (int)ITEM_PREDEFINED_ID.KEY || nID == (int)ITEM_PREDEFINED_ID.FIRECRACKER || nID == (int)ITEM_PREDEFINED_ID.PEANUT)
			{
				Inventory.Instance.AddItem(nID);
			}
            else if (nID == (int)ITEM_PREDEFINED_ID.T_RANDOM_BOX)
            {
                MysteryBoxManager.Instance.PushMysteryBox(MysteryBoxManager.MysteryBoxType.COMMON);
            }
            else if (nID == (int)ITEM_PREDEFINED_ID.WEEKLY_EVENT_ITEM)
            {
                WeeklyEventManager.Instance.ObtainItem();
            }
			UserTaskManager.Instance.OnObtainItem(nID, 1);
		}

		/// <summary>
		/// Unlike ExpireRunningItem, cancelling raises no OnExpireRunningItem event.
		/// </summary>
		public void CancelRunningItem (int nID)
		{
            Debug.Log("Cancel Running Item : " + nID);
            
			GameDataManager.Instance.CancelRunningItem(nID);
		}

        public void ExpireRunningItem(int nID)
        {
            Debug.Log("Expire Running Item : " + nID);

            GameDataManager.Instance.ExpireRunningItem(nID);

            if (OnExpireRunningItem != null)
            {
                OnExpireRunningItem(nID);
            }
        }

        public void FinishInhibitItem(int nID)
        {
            Debug.Log("GameUIManager_FinishInhibitItem============");
            GameDataManager.Instance.FinishInhibitItem(nID);
        }

		public void ObtainCoin ()
		{
			GameDataManager.Instance.AddCoin(1);
		}

        public void ObtainGoldPocketCoin(int nAddGoldPocketCoin)
        {
            Debug.Log("GameUIManager_ObtainGoldPocketCoin============");
            GameDataManager.Instance.AddGoldPocketCoin(nAddGoldPocketCoin);
        }

		public void ObtainSpecialCoin ()
		{
            Debug.Log("GameUIManager_ObtainSpecialCoin============");
			GameDataManager.Instance.AddSpecialCoin(1);
		}

        public void ObtainLetter()
        {
            Debug.Log("GameUIManager_ObtainLetter============");
            DailyMissionDataManager.Instance.ObtainOneLetter();
        }

		/// <summary>
		/// Allows preference updates now that the run has stopped, records the death, updates the
		/// running UI and offers a continue.
		/// </summary>
		public void OnTomDead ()
		{
            Debug.Log("GameUIManager_OnTomDead============");
            PlayerPrefsManager.Instance.Allow_UpdatePlayerPrefs(true);
			GameDataManager.Instance.TomDead();
			i_objRunningUI.OnTomDead();
            OpenContinueUI();
		}

		/// <summary>
		/// Gives the popup OnClose_Continue along with the player's peanut count and the run's keys
		/// for continue, so the popup's answer decides whether the run continues or ends.
		/// </summary>
		private void OpenContinueUI ()
		{
            Debug.Log("GameUIManager_OpenContinueUI============");
			long a_lPeanutCount = Inventory.Instance.GetItemCount(ITEM_PREDEFINED_ID.PEANUT);
			long a_lContinueKeyCount = GameDataManager.Instance.RunningData.KeyForContinue;
			
			i_objContinue.Init(OnClose_Continue, a_lPeanutCount, a_lContinueKeyCount, 0.5f);
		}

		private void OnClose_Continue (bool bContinue)
		{
            Debug.Log("GameUIManager_OnClose_Continue============");
			if (bContinue)
			{
				TryContinue();
			}
			else
			{
				StartGameResult();
			}
		}

		/// <summary>
		/// ContinueRunning decides whether a continue is possible; on false the run goes to the
		/// result instead. On success, preference updates are inhibited again because the run
		/// resumes.
		/// </summary>
		private void TryContinue ()
		{
            Debug.Log("GameUIManager_TryContinue============");
			if (GameDataManager.Instance.ContinueRunning())
			{
				PlayerPrefsManager.Instance.Inhibit_UpdatePlayerPrefs();
				i_objRunningUI.ContinueRunning();
					
				if (OnContinueRunning != null)
				{
					OnContinueRunning();
				}
			}
			else
			{
				Debug.Log("not enough keys for continue");
				StartGameResult();
			}
		}

        public void StartGameResult()
        {
            Debug.Log("GameUIManager_StartGameResult============");
            FinishRunning();
        }

		/// <summary>
		/// Raises OnFinishRunning before reporting the run's coin total to UserTaskManager, then
		/// opens the result panel through the coroutine.
		/// </summary>
		private void FinishRunning ()
		{
            Debug.Log("GameUIManager_FinishRunning============");
			if (OnFinishRunning != null)
			{
				OnFinishRunning();
			}
            
            UserTaskManager.Instance.OnEndRunning(GameDataManager.Instance.RunningData.Coin);

			StartCoroutine(CheckInterstitial());
		}		

		public void ReturnToLobby ()
		{
			GameDataManager.Instance.CloseGame();
            UIManager.Instance.StartLobby();
		}

        #region AD
        /// <summary>
        /// Switches the effect sound and opens the Result panel, finishing without waiting a frame.
        /// </summary>
        private IEnumerator CheckInterstitial()
        {
            Debug.Log("GameUIManager_CheckInterstitial============");
            SoundManager.Instance.SwitchEffectSound();
            i_objResultUI.Open();
            yield break;
        }
        #endregion

		public void OnStartGoldPocket()
		{
            i_objRunningUI.OnStartGoldPocket();
		}

		/// <summary>
		/// Pauses only when the application goes to the background while the state is RUNNING. A
		/// null RunningData or any other state is ignored, and returning to the foreground does
		/// nothing here, so the player resumes through the pause panel.
		/// </summary>
		public void OnApplicationPause (bool isPause)
		{
			if (isPause && GameDataManager.Instance.RunningData != null && GameDataManager.Instance.RunningData.CurrentState == RunningData.State.RUNNING)
			{
				Pause();    
			}
		}
	}
}
