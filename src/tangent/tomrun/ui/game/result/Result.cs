/*
 * Result screen shown after a run ends. Open chains popups through callbacks: the mystery box,
 * then the weekly event reward, then the high score popup only when a new top score was set, and
 * finally Open_Result. Open_Result shows the panel, the ad button and the score, and may offer a
 * review prompt. The buttons close the panel and either return to the lobby, possibly opening a
 * lobby panel, or start a new run. While open, the panel sits on the back-button stack, where back
 * acts as Home.
 */
using tangent.gamelib;
using tangent.tomrun.data;
using tangent.tomrun.item;
using tangent.tomrun.sound;
using tangent.tomrun.ui.lobby.character_setting;
using tangent.tomrun.ui.lobby.store;
using tangent.tomrun.ui.popup;
using UnityEngine;
using UnityEngine.UI;
using tangent.gamelib.localization;

namespace tangent.tomrun.ui.game.result
{
	public class Result : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
	{
        public GameObject i_objResultUI;
        public ResultCharacterModel i_objResultCharacterModelUI;
		public Score i_objScore;
        public Ranking i_objRanking;
        public Image i_imgAd;
        public Text i_txtAdCount;

        // UI
        public Text i_txtTitle;
        public Text i_txtADS;
        public Text i_txtPlay;

        private const string configKey = "AdReward_Result";
        /// <summary>
        /// Filled by SetAdUI from the configured value split on ':'; index 0 names an item and
        /// index 1 is the displayed count.
        /// </summary>
        private string[] configValues;

        #region Close	
		public void Close ()
		{
            Debug.Log("Result_Close=============");
            BackButtonHandler.Instance.Pop(this);
			CloseForce();
		}

		/// <summary>
		/// Releases the character model and hides without popping the back-button stack; Close adds
		/// the pop, and GameUIManager.StartGame calls this form.
		/// </summary>
		public void CloseForce ()
		{
            Debug.Log("Result_CloseForce=============");
            i_objResultCharacterModelUI.OnPreClose();
			i_objResultUI.SetActive(false);
		}
		#endregion

		#region Open
		public void Open ()
		{
            Debug.Log("Result_Open=============");
            BackButtonHandler.Instance.Push(this, false);

            // Starts the popup chain that ends in Open_Result; the ad UI and texts below are set
            // in this call regardless of when that chain finishes.
            Open_MysteryBox();

            SetAdUI();

            i_txtTitle.text = LocalizationManager.Instance.GetPhrase("UI", "RESULT_TITLE").Text;
            i_txtPlay.text = LocalizationManager.Instance.GetPhrase("UI", "RESULT_PLAY").Text;
            Debug.Log(i_txtTitle.text + "99999999");
            Debug.Log(i_txtPlay.text + "99999999");
        }

        #region Popups
        #region MysteryBox
        private void Open_MysteryBox()
        {
            Debug.Log("Result_Open_MysteryBox=============");
            PopupManager.Instance.i_objOpenMysteryBox.Open(OnClose_OpenMysteryBox);
        }

        public void OnClose_OpenMysteryBox()
        {
            Debug.Log("Result_OnClose_OpenMysteryBox=============");
            bool bCompleteWeeklyEvent = GameDataManager.Instance.RunningData.IsCompleteWeeklyEvent;
            PopupManager.Instance.i_objWeeklyEventReward.Open(bCompleteWeeklyEvent, GameDataManager.Instance.RunningData.WeeklyEventWeekNumber, GameDataManager.Instance.RunningData.WeeklyEventRaiseCount, OnClose_WeeklyEventReward);
        }
        #endregion
        #region WeeklyEventReward
        /// <summary>
        /// When no new top score was set, the high score popup is skipped by calling its close
        /// handler directly, so both paths reach Open_Result.
        /// </summary>
        public void OnClose_WeeklyEventReward()
        {
            Debug.Log("Result_OnClose_WeeklyEventReward=============");
            if (GameDataManager.Instance.NewTopScore)
            {
                PopupManager.Instance.i_objHighscore.Open(GameDataManager.Instance.ResultScore, OnClose_Highscore);
            }
            else
            {
                OnClose_Highscore();
            }
        }
        #endregion
        #region Highscore
        public void OnClose_Highscore()
        {
            Debug.Log("Result_OnClose_Highscore=============");
            Open_Result();
        }
        #endregion        
        #endregion

        /// <summary>
        /// Shows the panel, hides Button_RewardAd when the Java side reports no video, asks the
        /// Java side for an interstitial, fills the score and checks for the review prompt. The
        /// button search finds only buttons that are active once the panel is shown.
        /// </summary>
        private void Open_Result()
        {
            Debug.Log("Result_Open_Result=============");
            i_objResultUI.SetActive(true);
            Button[] buttons = i_objResultUI.GetComponentsInChildren<Button>();
            foreach (var button in buttons)
            {
                Debug.Log(button.name + "----========-------=----======");
                if ("Button_RewardAd" == button.name)
                {
                    if (!new AndroidJavaClass("com.asc.sdk.test.MainActivity").CallStatic<bool>("hasVideo"))
                    {
                        button.gameObject.SetActive(false);
                    }
                }
            }
            new AndroidJavaClass("com.asc.sdk.test.MainActivity").CallStatic<AndroidJavaObject>("GetInstance").Call("showInters");
            
            i_objScore.Init();
            
            CheckReviewPopup();
        }

        /// <summary>
        /// Offers the review prompt once the play count reaches the configured threshold.
        /// isReviewOpen is set before opening, so the prompt is not offered again while the flag
        /// holds, and only OK opens the store page.
        /// </summary>
        private void CheckReviewPopup()
        {
            Debug.Log("Result_CheckReviewPopup=============");
            int gamePlayCount = EtcConfigManager.Instance.GetInteger("ReviewOpen_GamePlayCount");
            if (!SharedData.Instance.isReviewOpen && SharedData.Instance.gamePlayCount >= gamePlayCount)
            {
                SharedData.Instance.isReviewOpen = true;
                ConfirmPopup.Instance.Open(string.Empty, LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_REVIEW").Text, (result) =>
                {
                    if (result == ConfirmPopup.RESULT.OK)
                    {
                        Application.OpenURL("market://details?id=com.velrovo.puppy");
                    }
                }
                , ConfirmPopup.BUTTON_TYPE.CANCEL_OK, false, false);
            }
        }
		#endregion

		#region On Click
		public void OnClick_BackButton ()
		{
            Debug.Log("Result_OnClick_BackButton=============");
			OnClick_Home();
		}

		public void OnClick_Home ()
		{
            Debug.Log("Result_OnClick_Home=============");
			Close();
			GameUIManager.Instance.ReturnToLobby();
		}

		/// <summary>
		/// As with Shop and Store, the lobby is started before the passed-in panel opens, so the
		/// panel appears over the lobby.
		/// </summary>
		public void OnClick_Me (CharacterSetting me)
		{
            Debug.Log("Result_OnClick_Me=============");
			Close();
			GameUIManager.Instance.ReturnToLobby();
			me.Open(false);
		}

		public void OnClick_Shop (Store store)
		{
            Debug.Log("Result_OnClick_Shop=============");
			Close();
			GameUIManager.Instance.ReturnToLobby();
			store.Open(false);
		}

		public void OnClick_Store (Store store)
		{
            Debug.Log("Result_OnClick_Store=============");
			Close();
			GameUIManager.Instance.ReturnToLobby();
			store.Open((int)StoreCategoryType.ITEM, false);
		}

		/// <summary>
		/// Closes the panel, asks the Java side to show a banner and starts a new run with the
		/// restart flag set.
		/// </summary>
		public void OnClick_Play ()
		{
            Debug.Log("Result_OnClick_Play=============");
			Close();
			
            new AndroidJavaClass("com.asc.sdk.test.MainActivity").CallStatic<AndroidJavaObject>("GetInstance").Call("showBanner");
			UIManager.Instance.StartGame(true);
		}
		#endregion

        /// <summary>
        /// With a configured value of COIN_2X_OBTAIN:3, the icon comes from that item and the count
        /// reads x3. The first part must parse as an item id name and a second part must exist, or
        /// Enum.Parse or the index throws.
        /// </summary>
        private void SetAdUI()
        {
            Debug.Log("Result_SetAdUI=============");
            configValues = EtcConfigManager.Instance.GetString(configKey).Split(':');
            i_imgAd.sprite = ItemDataManager.Instance.GetById((ITEM_PREDEFINED_ID)System.Enum.Parse(typeof(ITEM_PREDEFINED_ID), configValues[0])).IconSprite;
            i_txtAdCount.text = string.Format("x{0}", configValues[1]);
            i_txtADS.text = LocalizationManager.Instance.GetPhrase("UI", "RESULT_ADS_TEXT").Text;
        }

        /// <summary>
        /// Requests a reward video only when the Java side reports one available; otherwise the
        /// click does nothing.
        /// </summary>
        public void OnClick_AdRewardVideo()
        {
            Debug.Log("Result_OnClick_AdRewardVideo=============");
            Debug.Log(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name + "---------------");
            if (new AndroidJavaClass("com.asc.sdk.test.MainActivity").CallStatic<bool>("hasVideo"))
            {
                new AndroidJavaClass("com.asc.sdk.test.MainActivity").CallStatic<AndroidJavaObject>("GetInstance").Call("showVideo", "GameWin========");
            }
		}
	}
}
