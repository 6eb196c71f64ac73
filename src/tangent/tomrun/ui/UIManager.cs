/*
 * Switches the screen between the lobby and a running game, and wraps ad and banner calls around
 * them. Awake publishes the singleton and subscribes to the game UI's finish-running event. Start
 * then opens the popup canvas, enters the lobby and preloads both ad types. Reward videos run in a
 * coroutine that holds a loading indicator until the ad reports back.
 */
using System.Collections;
using tangent.tomrun.ui.lobby;
using tangent.tomrun.ui.game;
using tangent.tomrun.data;
using tangent.tomrun.ui.popup;
using System;

namespace tangent.tomrun.ui
{
    public class UIManager : UnityEngine.MonoBehaviour
    {
        public delegate void ON_START_LOBBY();
        
        public UnityEngine.Transform i_tfmTom;
        public UnityEngine.GameObject i_cvsPopup;

        public static UIManager Instance;
        /// <summary>
        /// Static, so subscribers stay attached across instances until DataClear empties it; raised
        /// in StartLobby after the lobby UI has opened.
        /// </summary>
        public static event ON_START_LOBBY OnStartLobby;

        void Awake()
        {
            UnityEngine.Debug.Log("UIManager_Awake==============");

            Instance = this;
            // Subscribing in Awake hooks the finish event before any object's Start can begin a
            // run.
            GameUIManager.OnFinishRunning += OnFinishRunning;
        }

        void Start()
        {
            UnityEngine.Debug.Log("UIManager_Start==============");

            i_cvsPopup.SetActive(true);

            StartLobby();

            AdInterstitial.Instance.Prepare();
            AdRewardVideo.Instance.Prepare();
        }

        public void DataClear()
        {
            UnityEngine.Debug.Log("UIManager_DataClear==============");

            // Clears both statics, so later StartLobby calls reach no earlier subscribers and
            // Instance reads null until another Awake runs.
            OnStartLobby = null;
            Instance = null;
        }

        public void StartLobby()
        {
            UnityEngine.Debug.Log("UIManager_StartLobby==============");

            // Order matters for listeners: by the time OnStartLobby fires, the game UI is closed
            // and the lobby UI is open, and the user task manager is told last.
            GameUIManager.Instance.CloseGameUI();
            LobbyUIManager.Instance.OpenLobbyUI();
            
            if (OnStartLobby != null)
                OnStartLobby();

            UserTaskManager.Instance.OnEnterLobby();
        }

        public void StartGame(bool bRestart = false)
        {
            UnityEngine.Debug.Log("UIManager_StartGame==============");

            #region ASCJAVA_DEF_HIDEBANNER
            // Calls the Android activity's singleton through JNI to show the ad banner as a run
            // starts; OnFinishRunning makes the matching hideBanner call.
            UnityEngine.AndroidJavaClass ascjavaClass = new UnityEngine.AndroidJavaClass("com.asc.sdk.test.MainActivity");
            UnityEngine.AndroidJavaObject ascjavaObj = ascjavaClass.CallStatic<UnityEngine.AndroidJavaObject>("GetInstance");
            ascjavaObj.Call("showBanner");
            #endregion ASCJAVA_DEF_HIDEBANNER

            // Game data is reset first, so the game UI starts from a fresh state whether it is
            // entered from the lobby or restarted.
            GameDataManager.Instance.NewGame();
            
            // On restart the game UI is already open, so the lobby-to-game switch is skipped and
            // only the run itself restarts.
            if (bRestart == false)
            {
                LobbyUIManager.Instance.CloseLobbyUI();
                GameUIManager.Instance.OpenGameUI();
            }
            GameUIManager.Instance.StartGame(bRestart);

        }

        public void OnFinishRunning()
        {
            UnityEngine.Debug.Log("UIManager_OnFinishRunning==============");

            #region ASCJAVA_DEF_HIDEBANNER
             UnityEngine.AndroidJavaClass ascjavaClass = new UnityEngine.AndroidJavaClass("com.asc.sdk.test.MainActivity");
            UnityEngine.AndroidJavaObject ascjavaObj = ascjavaClass.CallStatic<UnityEngine.AndroidJavaObject>("GetInstance");
            
            ascjavaObj.Call("hideBanner");

            #endregion ASCJAVA_DEF_HIDEBANNER

            GameDataManager.Instance.FinishGame();
        }

        void D_HeyTom_ReadyToRun()
        {
            UnityEngine.Debug.Log("UIManager_D_HeyTom_ReadyToRun==============");

            // Writes the quaternion's y component directly, then pauses the animator, leaving the
            // character frozen in that pose.
            UnityEngine.Quaternion rotation = i_tfmTom.rotation;
            rotation.y = 0.0f;
            i_tfmTom.rotation = rotation;


            D_HeyTom_Pause();
        }

        public void D_HeyTom_Pause()
        {
            UnityEngine.Debug.Log("UIManager_D_HeyTom_Pause==============");

            // Speed zero freezes the Animator on its current frame; D_HeyTom_Resume sets it back
            // to normal speed.
            i_tfmTom.GetComponent<UnityEngine.Animator>().speed = 0.0f;
        }

        public void D_HeyTom_Resume()
        {
            UnityEngine.Debug.Log("UIManager_D_HeyTom_Resume==============");

            i_tfmTom.GetComponent<UnityEngine.Animator>().speed = 1.0f;
        }

        void D_HeyTom_StopAndLookAtMe()
        {
            UnityEngine.Debug.Log("UIManager_D_HeyTom_StopAndLookAtMe==============");

            UnityEngine.Quaternion rotation = i_tfmTom.rotation;
            rotation.y = 180.0f;
            i_tfmTom.rotation = rotation;
        }

        public void ShowAdRewardVideo(System.Action<bool> callBack, bool isSound)
        {
            UnityEngine.Debug.Log("UIManager_ShowAdRewardVideo==============");

            StartCoroutine(AdRewardVideoWait(callBack, isSound));
        }

        IEnumerator AdRewardVideoWait(System.Action<bool> callBack, bool isSound)
        {
            UnityEngine.Debug.Log("UIManager_AdRewardVideoWait==============");
            // Offline, only a network notice is shown and the callback is never called, so callers
            // cannot rely on it to continue.
            if (SharedData.Instance.isOnline == false)
            {
                ConfirmPopup.Instance.Open(string.Empty, tangent.gamelib.localization.LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_NETWORK_CONNECT").Text, null, ConfirmPopup.BUTTON_TYPE.OK, false,false);
                yield return null;
            }
            else
            {
                // Set by the ad's completion delegate; the loop below polls it once per frame, so
                // the indicator and BGM are restored only after the callback has run.
                bool isAdEnd = false;
                // With isSound false the background music is left untouched.
                if (isSound == true)
                    tangent.tomrun.sound.SoundManager.Instance.StopBGM();
                PopupManager.Instance.i_objLoadingIndicator.Open();
                AdRewardVideo.Instance.ShowIfPossible(delegate (bool isSuccess)
                        {
                            isAdEnd = true;
                            if (callBack != null)
                                callBack(isSuccess);
                        });
                while (isAdEnd == false)
                    yield return new UnityEngine.WaitForEndOfFrame();

                PopupManager.Instance.i_objLoadingIndicator.Close();
                if (isSound == true)
                    tangent.tomrun.sound.SoundManager.Instance.StartBGM();
            }
        }
        
        public void OnClick_InAppStoreRefundInfo()
        {
            UnityEngine.Debug.Log("UIManager_OnClick_InAppStoreRefundInfo==============");

            UnityEngine.Application.OpenURL("http://www.publisher.example/refundkr.html");
        }
    }
}
