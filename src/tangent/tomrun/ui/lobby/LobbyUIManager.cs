/*
 * Runs the lobby screen: it trims unwanted buttons, opens and closes the lobby canvas, and drives
 * the rewarded-video badge. Awake hides a fixed set of lobby buttons, publishes the component as
 * the static Instance, then scans root canvases to disable more buttons and replace one popup
 * label. OpenLobbyUI registers with BackButtonHandler, shows the canvas and calls Init, which
 * reshows the main panel, toggles buttons, force-closes the sub-windows and fills the ad badge
 * from the "AdReward_Lobby" config. OnClick_AdRewardVideo asks an Android activity class for a
 * video, and videoCallBack grants the configured item. DataClear drops the static events and
 * Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using tangent.tomrun.item;
using tangent.gamelib.localization;
using tangent.tomrun.ui.popup;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.lobby
{
	public class LobbyUIManager : MonoBehaviour , BackButtonHandler.IBackButtonReceiver
	{
		/// <summary>
		/// Raised by OnLobbyMainHide after the main panel is deactivated; the event is static, so
		/// subscribers outlive this component until they unsubscribe or DataClear nulls it.
		/// </summary>
		public delegate void ON_LOBBY_MAIN_HIDE();
		public static event ON_LOBBY_MAIN_HIDE Event_OnLobbyMainHide;
		
		public delegate void ON_LOBBY_MAIN_SHOW();
		public static event ON_LOBBY_MAIN_SHOW Event_OnLobbyMainShow;
		
		public GameObject		i_cvsLobby;
		public GameObject		i_objMain;
		public Setting			i_objSetting;
		public TabManager		i_objRanking;
		public TabManager		i_objCharacterSetting;
		public TabManager		i_objStore;
				
		public Tangent_MoreGameManager			m_moreGame;
		/// <summary>
		/// Assigned in Awake and set back to null by DataClear; other components reach the lobby
		/// through it.
		/// </summary>
		public static LobbyUIManager			Instance;
		
		public Image							i_imgAd;
		public Text								i_txtAdCount;
		/// <summary>
		/// The config value split on ':'; index 0 is an ITEM_PREDEFINED_ID name and index 1 the
		/// count, so a value ending in ":5" shows "x5".
		/// </summary>
		private string[] 						configValues;
		private const string 					configKey = "AdReward_Lobby";
		
		/// <summary>
		/// Captured by HideButton so OnClick_AdRewardVideo can hide the Free button when no video
		/// is ready.
		/// </summary>
		private GameObject buttonFree;
		
		void Awake()
		{
			Debug.Log(gameObject.name+"=-=-=-=-=-=-=-=-=99999-=-=-=0000-=-=-=");
			// HideButton runs before Instance is set; it collects inactive children too, so it
			// works while the lobby canvas is still hidden.
			HideButton();
			Debug.Log ("LobbyUIManager_Awake=============");
	      	Instance = this;
			
			// Without an includeInactive flag, FindObjectsOfType returns only active objects, so
			// inactive root canvases are skipped by this scan.
			GameObject[] objAllList = GameObject.FindObjectsOfType<GameObject>();

			foreach (GameObject game in objAllList) 
			{
				if (game.transform.parent == null) 
				{
					Debug.Log(game.name+"^^^^^^^^^^^^^^^^");
				}

				// Only root-level objects named exactly "Canvas_Game" match; the search passes
				// true so buttons that are currently inactive are found as well.
				if (game.transform.parent == null && game.name == "Canvas_Game") 
				{
					//停用ui
					Button[] btnList =  game.GetComponentsInChildren<Button>(true);
					for(int i = 0 ;i < btnList.Length; i++)
					{
						Debug.Log(btnList[i].name+"_______********_________");
						//search
						if(btnList[i].name == "Button_MoreGame")
						{
							//停用ui
							btnList[i].gameObject.SetActive(false);
						}
						//search
						if(btnList[i].name == "Button_FacebookLogin")
						{
							//停用ui
							btnList[i].gameObject.SetActive(false);
						}
					}
				
				}
				else if(game.transform.parent == null && game.name == "Canvas_Popup")
				{
					// The popup canvas is searched including inactive texts, because its popups
					// are usually closed when Awake runs.
					Text[] txtList =  game.GetComponentsInChildren<Text>(true);
					for(int i = 0 ;i < txtList.Length; i++)
					{
						Debug.Log(txtList[i].text+"============5555555555============" + txtList[i].name);
						//search
						if(txtList[i].text == "Tap to Continue")
						{
							// Only labels whose text is exactly "Tap to Continue" change; they get
							// a fixed Chinese string instead of going through LocalizationManager.
							txtList[i].text = "点击屏幕继续";
						}
					}
				
				}
			} 
		}

		public void DataClear()
		{
			Debug.Log ("LobbyUIManager_DataClear=============");
			// Assigning null removes every subscriber at once, so components that listened must
			// add their handlers again after a new lobby is set up.
			Event_OnLobbyMainHide = null;
			Event_OnLobbyMainShow = null;
			Instance = null;
		}

		public void Init ()
		{
			Debug.Log ("LobbyUIManager_Init=============");
			
			i_objMain.SetActive(true);
			
			// Searching with true reaches buttons that HideButton or an earlier Init already
			// deactivated, so Init can switch them again on every open.
			Button[] btnList =  i_objMain.GetComponentsInChildren<Button>(true);
					for(int i = 0 ;i < btnList.Length; i++)
					{
						Debug.Log(btnList[i].name+"_______***()()*****_________");
						//search
						if(btnList[i].name == "Button_Reward")
						{
							//停用ui
							btnList[i].gameObject.SetActive(false);
						}
						//search
						if(btnList[i].name == "Button_Shop")
						{
							//停用ui
							btnList[i].gameObject.SetActive(false);
						}
						if(btnList[i].name == "Button_Free")
						{
							// Asks the Android activity whether a video is ready. The Free button
							// is hidden while none is, and shown again once one is.
							bool hasVideo = new AndroidJavaClass("com.asc.sdk.test.MainActivity").CallStatic<bool>("hasVideo");
							// Button_Free is reset on every Init, so it reappears only if a video
							// is ready at the moment the lobby opens.
							btnList[i].gameObject.SetActive(hasVideo);
						}
						
					}
					
			// Force-closing the sub-windows makes the lobby always open on the main panel rather
			// than on whichever window was left open.
			i_objSetting.CloseForce();
			i_objCharacterSetting.CloseForce();
			i_objStore.CloseForce();
			
			SetAdUI();
		}

		public void OnClick_StartGame ()
		{
			Debug.Log ("LobbyUIManager_OnClick_StartGame=============");
			UIManager.Instance.StartGame (false);
		}
		
		public void CloseLobbyUI()
		{
			Debug.Log ("LobbyUIManager_CloseLobbyUI=============");
			// Popping first means the back button stops being routed here; CloseLobbyUIForce alone
			// hides the canvas but leaves the back-button registration in place.
			BackButtonHandler.Instance.Pop(this);
			CloseLobbyUIForce ();
		}
		
		public void CloseLobbyUIForce ()
		{
			Debug.Log ("LobbyUIManager_CloseLobbyUIForce=============");
			i_cvsLobby.SetActive(false);
		}
		
		public void OnClick_BackButton ()
		{
			Debug.Log ("LobbyUIManager_OnClick_BackButton=============");
			// Both texts are localized UI phrases; the popup reports the user's choice to
			// OnClose_ConfirmExitPopup.
			ConfirmPopup.Instance.Open (LocalizationManager.Instance.GetPhrase("UI", "EXIT_TITLE").Text,LocalizationManager.Instance.GetPhrase("UI", "EXIT_ASK").Text, OnClose_ConfirmExitPopup, ConfirmPopup.BUTTON_TYPE.Exit,false,false); 
		}

		public void OnClose_ConfirmExitPopup (ConfirmPopup.RESULT eResult)
		{
			Debug.Log ("LobbyUIManager_OnClose_ConfirmExitPopup=============");
			// Only OK quits; any other result just lets the popup close and the lobby stays.
			if (eResult == ConfirmPopup.RESULT.OK) 
			{
				Application.Quit ();
			} 
		}

		public void OpenLobbyUI ()
		{
			Debug.Log ("LobbyUIManager_OpenLobbyUI=============");
			// The lobby registers for back-button handling before its canvas is shown, and Init
			// runs last so the panel state is rebuilt on every open.
			BackButtonHandler.Instance.Push(this, false);
			i_cvsLobby.SetActive(true);
			Init ();
		}

		public void OnLobbyMainShow()
		{
			Debug.Log ("LobbyUIManager_OnLobbyMainShow=============");
			i_objMain.SetActive(true);
			// The null check is needed because invoking an event with no subscribers throws
			// NullReferenceException.
			if(Event_OnLobbyMainShow != null) 
			{
				Event_OnLobbyMainShow();
			}
		}

		public void OnLobbyMainHide()
		{
			Debug.Log ("LobbyUIManager_OnLobbyMainHide=============");
			i_objMain.SetActive(false);
			if(Event_OnLobbyMainHide != null) 
			{
				Event_OnLobbyMainHide();
			}
		}
		
		public void OnClick_MoreGameOpen ()
		{
			Debug.Log ("LobbyUIManager_OnClick_MoreGameOpen=============");
			// Offline, a notice with no callback is shown and the more-games window is not opened.
			if(!SharedData.Instance.isOnline)
			{
				ConfirmPopup.Instance.Open(string.Empty, LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_NETWORK_CONNECT").Text, null, ConfirmPopup.BUTTON_TYPE.OK,false,false); 
			}
			else
			{
				m_moreGame.Open();
			}
		}
		
		public void OnClick_VelrovoCallshop ()
		{
			Debug.Log ("LobbyUIManager_OnClick_VelrovoCallshop=============");
			try{
				AndroidJavaObject webUri = new AndroidJavaClass ("android.net.Uri").CallStatic<AndroidJavaObject>("parse","http://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
				AndroidJavaObject objIntent = new AndroidJavaObject("android.content.Intent", "android.intent.action.VIEW", webUri);
				AndroidJavaObject objActivity = AndroidUtil.Activity;
				AndroidJavaObject packageManager = objActivity.Call<AndroidJavaObject>("getPackageManager");
				string strPackageName = null;
				// PackageManager.getApplicationInfo throws when the Play Store package is not
				// installed; that exception lands in the catch below and falls back to the
				// browser.
				AndroidJavaObject ai = packageManager.Call<AndroidJavaObject>("getApplicationInfo","com.android.vending", 0);
				strPackageName = ai.Get<string>("packageName");
				if(strPackageName.Equals("com.android.vending"))
				{
					// When the Play Store is present, its own launch intent is turned into a VIEW
					// intent carrying the same Uri, so the page opens in that app.
					objIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", "com.android.vending");
					objIntent.Call<AndroidJavaObject>("setAction", "android.intent.action.VIEW");
					objIntent.Call<AndroidJavaObject>("addCategory", "android.intent.category.BROWSABLE");
					objIntent.Call<AndroidJavaObject>("setData", webUri);
				}
				objActivity.Call("startActivity", objIntent);
				
			}catch(System.Exception e){
				Debug.Log(e.ToString());
				// Any failure in the Java calls above ends here and opens the same address through
				// Unity's default URL handling.
				Application.OpenURL ("http://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
			}
		}
		
		private void SetAdUI()
		{
			Debug.Log ("LobbyUIManager_SetAdUI=============");
			configValues = EtcConfigManager.Instance.GetString(configKey).Split(new char[]{':'});
			// Enum.Parse throws if index 0 is not an ITEM_PREDEFINED_ID name, and a value without
			// ':' has no index 1, so both lines depend on the config format.
			i_imgAd.sprite = ItemDataManager.Instance.GetById((ITEM_PREDEFINED_ID)System.Enum.Parse(typeof(ITEM_PREDEFINED_ID), configValues[0])).IconSprite;
			i_txtAdCount.text = string.Format("x{0}", configValues[1]);
		}
		
		public void OnClick_AdRewardVideo()
		{
			Debug.Log ("LobbyUIManager_OnClick_AdRewardVideo=============");
			GameObject objSelected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
			Debug.Log((objSelected != null ? objSelected.name : "")+"---------------");
			// Readiness is checked again at click time because a video that was ready when Init
			// ran may no longer be.
			bool _haveVideoAds = new AndroidJavaClass ("com.asc.sdk.test.MainActivity").CallStatic<bool>("hasVideo");
			if(_haveVideoAds)
			{
				new AndroidJavaClass ("com.asc.sdk.test.MainActivity").CallStatic<AndroidJavaObject>
				("GetInstance").Call ("showVideo","GameWin========");
			}
			else
			{
				// When nothing is ready, the button is hidden rather than showing an error; Init
				// can show it again on the next open.
				buttonFree.SetActive(false);
			}
        }
		
		public void videoCallBack()
		{
            // The config is read again instead of reusing configValues, so the grant matches the
            // current value; a count of "5" grants 5 items and shows 5 in the popup.
            configValues = EtcConfigManager.Instance.GetString(configKey).Split(new char[]{':'});
			ITEM_PREDEFINED_ID id = (ITEM_PREDEFINED_ID)System.Enum.Parse(typeof(ITEM_PREDEFINED_ID), configValues[0]);
			Inventory.Instance.AddItem(id, long.Parse(configValues[1]));
			PopupManager.Instance.i_objADRewardPopup.Open (id, long.Parse(configValues[1]), null);
        }
		
		/// <summary>
		/// A failed video grants nothing and changes no UI.
		/// </summary>
		public void videoCallBackFail()
		{
          
        }
		
		public void HideButton()
		{
			// Each button is matched by exact name; the listed ones are deactivated, including
			// inactive ones because the search passes true.
			Button[] btnList =  i_cvsLobby.GetComponentsInChildren<Button>(true);
					for(int i = 0 ;i < btnList.Length; i++)
					{
						Debug.Log(btnList[i].name+"==============&&&&&&&&&&&&&===");
						//search
						if(btnList[i].name == "Button_MoreGame")
						{
							//停用ui
							btnList[i].gameObject.SetActive(false);
						}
						//search
						if(btnList[i].name == "Button_Leaderboards")
						{
							//停用ui
							btnList[i].gameObject.SetActive(false);
						}
						//search
						if(btnList[i].name == "Button_Achievements")
						{
							//停用ui
							btnList[i].gameObject.SetActive(false);
						}
						//search
						if(btnList[i].name == "Button_GoogleController")
						{
							//停用ui
							btnList[i].gameObject.SetActive(false);
						}
						//search
						if(btnList[i].name == "Button_iOSController")
						{
							//停用ui
							btnList[i].gameObject.SetActive(false);
						}
						//search
						if(btnList[i].name == "Button_Reward")
						{
							//停用ui
							btnList[i].gameObject.SetActive(false);
						}
						//search
						if(btnList[i].name == "Button_Store")
						{
							//停用ui
							btnList[i].gameObject.SetActive(false);
						}
						//search
						if(btnList[i].name == "Button_Skip_AD")
						{
							//停用ui
							btnList[i].gameObject.SetActive(false);
						}
						//search
						if(btnList[i].name == "Button_Free")
						{
							// The Free button is not hidden here, only stored; Init decides its
							// visibility.
							buttonFree = btnList[i].gameObject;
						}
						//search
						if(btnList[i].name == "Dia")
						{
							// This search omits true, so inactive children are skipped; it
							// includes the Dia object's own Button, and Destroy removes only the
							// Button components, leaving the graphics visible but not clickable.
							Button[] btnChildList =  btnList[i].GetComponentsInChildren<Button>();
							foreach(Button btnChild in btnChildList)
							{
								GameObject.Destroy(btnChild);
							}
						}
						//search
						if(btnList[i].name == "Coin")
						{
							Button[] btnChildList =  btnList[i].GetComponentsInChildren<Button>();
							foreach(Button btnChild in btnChildList)
							{
								GameObject.Destroy(btnChild);
							}
						}
					}
		}
	}
}
