/*
 * Drives the loading screen from the moment StartLoading is called until the "Main" scene has
 * loaded. Step dispatches a chain of checks (First, GDPR, TermsOfUse, MoreGame, Login, then
 * StartLoad), and each check calls Step with the next stage, some only from popup or login
 * callbacks. StartLoad begins data loading, whose finish callback starts resource preloading,
 * whose callback starts the asynchronous scene load. Each of these stages sets stepOfLoading,
 * whose numeric value doubles as the progress percentage that Update writes to the slider every
 * frame.
 */
using System.Collections;
using tangent.gamelib.localization;
using tangent.tomrun.data;
using tangent.tomrun.item;
using tangent.tomrun.resource;
using tangent.tomrun.ui.popup;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
namespace tangent.tomrun.loading
{
	public class Loading : MonoBehaviour
	{
		public enum LoginType
		{
			None = -1,
			Platform = 0x0,
			Device = 0x1
		}
		/// <summary>
		/// The values are the slider percentages for each stage: 0, 10, 30 and 50.
		/// </summary>
		private enum StepOfLoading
		{
			Start = 0x0,
			FinishLoadData = 0xA,
			FinishResourcePreload = 0x1E,
			FinishInitBilling = 0x32
		}
		private enum TotalStep
		{
			First,
			MoreGame,
			GDPR,
			TermsOfUse,
			Login,
			StartLoad,
			End
		}

		public GameObject i_objGlobal;

		public GameObject i_objLoadingUI;

		public LoadData i_objLoadData;
		public GameObject i_objLoadingText;
		public GameObject i_objHiddenObjectContainer;
		public GameObject objImage_LOADING;
		public Slider sliderLoading;
		public TermsOfUser m_TermsOfUser;

		public GDPR m_GDPR;

		public GameObject i_objGDPRClose;
		public Tangent_MoreGameManager m_moreGame;
		public ExitPopup m_exitPopup;
		public Text i_txtVersion;
		public bool i_bLoadingFacebook = true;

		private bool m_bShowLoadingAnimation;
		private StepOfLoading stepOfLoading;
		/// <summary>
		/// Progress of the Main scene load, from 0 to 1, copied in by LoadMainScene and only read
		/// by Update once stepOfLoading is FinishInitBilling.
		/// </summary>
		private float fillAmountOfFillImage;
		/// <summary>
		/// Pipe-separated lowercase country codes that IsCurrentMccEU searches as a single string.
		/// </summary>
		private string EUCountry = "gr|nl|dk|de|lv|ro|lu|lt|mt|be|bg|se|es|sk|is|no|si|ie|ee|gb|at|it|cz|hr|cy|pt|pl|fr|fi|hu|li";
		private LoginType loginType = LoginType.None;

		private void Awake()
		{
			Debug.Log("Loading_Awake=============");
		}

		private void Start()
		{
			Debug.Log("Loading_Start=============");
			Debug.Log(i_txtVersion.text + "**************()()()===");
			// Walks every GameObject named "Canvas", including inactive Text children, hiding any
			// Text_Copyright label and replacing the "Tying Shoelaces..." placeholder text.
			foreach (GameObject gameObject in FindObjectsOfType<GameObject>())
			{
				if (gameObject.name == "Canvas")
				{
					foreach (Text text in gameObject.GetComponentsInChildren<Text>(true))
					{
						if (text.name == "Text_Copyright")
						{
							text.gameObject.SetActive(false);
						}
						if (text.text == "Tying Shoelaces...")
						{
							text.text = "加载...";
						}
						if (text.name == "Text_Copyright")
						{
							text.gameObject.SetActive(false);
						}
					}
				}
			}
			i_txtVersion.gameObject.SetActive(false);
			// i_objGlobal is kept alive across scene loads, so it survives LoadMainScene replacing
			// this scene with Main.
			DontDestroyOnLoad(i_objGlobal);
			i_objLoadingUI.SetActive(false);
		}
		private void Update()
		{
			if (!(sliderLoading == null) || stepOfLoading != StepOfLoading.Start)
			{
				if (stepOfLoading != StepOfLoading.FinishInitBilling)
				{
					// Before the scene load the bar shows the step value directly, e.g.
					// FinishResourcePreload (30) gives a slider value of 0.3.
					setfillAmountOfFillImage((int)stepOfLoading);
					return;
				}
				// After FinishInitBilling the bar starts at 50 and fills the remaining 50 in
				// proportion to fillAmountOfFillImage, the scene load's progress; a progress
				// of 0.6 gives 50 + 30 = 80.
				setfillAmountOfFillImage((int)stepOfLoading + (int)(fillAmountOfFillImage * (100 - (int)stepOfLoading)));
			}
		}
		private void Step(TotalStep totalStep)
		{
			Debug.Log("Loading_Step=============");
			switch (totalStep)
			{
				case TotalStep.First:
					{
						CheckFirst();
						return;
					}
				case TotalStep.MoreGame:
					{
						CheckMoreGame();
						return;
					}
				case TotalStep.GDPR:
					{
						CheckGDPR();
						return;
					}
				case TotalStep.TermsOfUse:
					{
						CheckTermsOfUse();
						return;
					}
				case TotalStep.Login:
					{
						CheckLogin();
						return;
					}
				case TotalStep.StartLoad:
					{
						// Player-pref updates are inhibited while data loads and allowed again in
						// OnFinish_ResourcePreload.
						PlayerPrefsManager.Instance.Inhibit_UpdatePlayerPrefs();
						StartLoadData();
						totalStep = TotalStep.End;
						return;
					}
				default:
					{
						return;
					}
			}
		}
		private void CheckFirst()
		{
			Debug.Log("Loading_CheckFirst=============");
			PlayerPrefsManager.Instance.CheckFirst();
			// After the first-run check the flow goes straight to GDPR; the MoreGame stage is
			// reached later from CheckTermsOfUse.
			Step(TotalStep.GDPR);
		}
		private void CheckMoreGame()
		{
			Debug.Log("Loading_CheckMoreGame=============");
			Step(TotalStep.Login);
		}
		public void OnClick_MoreGameOpen()
		{
			Debug.Log("Loading_OnClick_MoreGameOpen=============");
			// The handler is set and invoked at once, so MoreGameCloseProcess runs synchronously
			// and moves to Login before the handler is cleared.
			Tangent_MoreGameManager.loadStepProcessHandler = new Tangent_MoreGameManager.LoadStepProcessHandler(MoreGameCloseProcess);
			if (Tangent_MoreGameManager.loadStepProcessHandler != null)
			{
				Tangent_MoreGameManager.loadStepProcessHandler();
				Tangent_MoreGameManager.loadStepProcessHandler = null;
			}
		}
		public void MoreGameCloseProcess()
		{
			Debug.Log("Loading_MoreGameCloseProcess=============");
			Step(TotalStep.Login);
		}
		public void OnClick_VelrovoCallshop()
		{
			Debug.Log("Loading_OnClick_VelrovoCallshop=============");
			try
			{
				// Builds a VIEW intent for the developer page; if the Play Store package is found,
				// that app's launch intent is reused with the VIEW action, the BROWSABLE category
				// and the same URI, so the page opens in the store app.
				AndroidJavaObject webUri = new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", new object[]
				{
					"http://play.google.com/store/apps/dev?id=DEVELOPER_ID"
				});
				AndroidJavaObject objIntent = new AndroidJavaObject("android.content.Intent", new object[]
				{
					"android.intent.action.VIEW",
					webUri
				});
				AndroidJavaObject packageManager = AndroidUtil.Activity.Call<AndroidJavaObject>("getPackageManager", new object[0]);
				// getApplicationInfo throws when the package is not installed, which lands in the
				// catch and opens the URL through Application.OpenURL instead.
				string strPackageName = packageManager.Call<AndroidJavaObject>("getApplicationInfo", new object[]
				{
					"com.android.vending",
					0
				}).Get<string>("packageName");
				if (strPackageName.Equals("com.android.vending"))
				{
					objIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", new object[]
					{
						"com.android.vending"
					});
					objIntent.Call<AndroidJavaObject>("setAction", new object[]
					{
						"android.intent.action.VIEW"
					});
					objIntent.Call<AndroidJavaObject>("addCategory", new object[]
					{
						"android.intent.category.BROWSABLE"
					});
					objIntent.Call<AndroidJavaObject>("setData", new object[]
					{
						webUri
					});
				}
				AndroidUtil.Activity.Call("startActivity", new object[]
				{
					objIntent
				});
			}
			catch (System.Exception ex)
			{
				Debug.Log(ex.ToString());
				Application.OpenURL("http://play.google.com/store/apps/dev?id=DEVELOPER_ID");
			}
		}
		private void CheckGDPR()
		{
			Debug.Log("Loading_CheckGDPR======00000000=======");
			// The GDPR popup is skipped when offline, outside a GDPR country, or when consent is
			// already stored; each of these goes on to TermsOfUse.
			if (!SharedData.Instance.isOnline || !SharedData.Instance.isGDPRCountry)
			{
				Step(TotalStep.TermsOfUse);
				return;
			}
			Debug.Log("Loading_CheckGDPR====00000000111111=========");
			if (SharedData.Instance.isGDPRAgreed)
			{
				Step(TotalStep.TermsOfUse);
				return;
			}
			Debug.Log("Loading_CheckGDPR======000000222222=======");
			// Accepting continues to TermsOfUse; any other result clears the stored consent and
			// quits the application.
			m_GDPR.Open(GDPR.OpenType.Tile, delegate(ConfirmPopup.RESULT result)
			{
				if (result == ConfirmPopup.RESULT.OK)
				{
					Step(TotalStep.TermsOfUse);
					return;
				}
				SharedData.Instance.isGDPRAgreed = false;
				Application.Quit();
			});
			Debug.Log("Loading_CheckGDPR======0000000000000033333333=======");
		}
		private bool IsCurrentMccEU()
		{
			Debug.Log("Loading_IsCurrentMccEU=============");
			// Matches the lowercased MCC value as a substring of EUCountry, e.g. "DE" becomes "de"
			// and returns true; a null or empty value returns false.
			return !string.IsNullOrEmpty(SharedData.Instance.currentMCC) && this.EUCountry.Contains(SharedData.Instance.currentMCC.ToLower());
		}
		public void OnClick_ShowGDPRDetails()
		{
			Debug.Log("Loading_OnClick_ShowGDPRDetails=============");
			Application.OpenURL("http://gdprinfo.publisher.example:33364/GdprServer/aosdesc.html");
		}
		private void CheckTermsOfUse()
		{
			Debug.Log("Loading_CheckTermsOfUse=============");
			if (SharedData.Instance.isTermsOfUseAgreed)
			{
				Step(TotalStep.MoreGame);
				return;
			}
			// Only a Korean system language shows the terms popup, whose callback jumps directly
			// to Login; the other paths continue to MoreGame, which then proceeds to Login too.
			if (Application.systemLanguage == SystemLanguage.Korean)
			{
				m_TermsOfUser.Open(delegate
				{
					Step(TotalStep.Login);
				});
				return;
			}
			Step(TotalStep.MoreGame);
		}
		private void CheckLogin()
		{
			Debug.Log("Loading_CheckLogin=============");
			// The stored login type defaults to None (-1) when no value is saved.
			loginType = (LoginType)PlayerPrefs.GetInt("LoginType", (int)LoginType.None);
			// Device login is used on a first run with no stored type, when Device was stored
			// before, or when offline; storing Device keeps later launches on this branch.
			if (!PlayerPrefs.HasKey("LoginType") || loginType == LoginType.Device || !SharedData.Instance.isOnline)
			{
				TLog.LogError("Device Login !!!!!!!");
				SharedData.Instance.isPlatformLogin = false;
				PlayerPrefs.SetInt("LoginType", (int)LoginType.Device);
				Step(TotalStep.StartLoad);
				return;
			}
			// Loading continues to StartLoad whether or not the platform login succeeded.
			GameCenterManager.Instance.PlatformLogin(delegate(bool isSuccess)
			{
				Step(TotalStep.StartLoad);
			});
		}
		private IEnumerator PlayLoadingAnimation()
		{
			Debug.Log("Loading_PlayLoadingAnimation=============");
			yield return null;
			bool bShow = true;
			// Toggles the LOADING image every half second until LoadMainScene clears
			// m_bShowLoadingAnimation, leaving the image in whichever state the last toggle set.
			while (this.m_bShowLoadingAnimation)
			{
				this.objImage_LOADING.SetActive(bShow);
				yield return new WaitForSeconds(0.5f);
				bShow = !bShow;
			}
		}
		private void StartLoadData()
		{
			Debug.Log("Loading_StartLoadData=============");
			i_objLoadData.StartLoadData(new LoadData.ON_FINISH_LOADDATA(OnFinish_LoadData));
		}
		public void OnFinish_LoadData()
		{
			Debug.Log("Loading_OnFinish_LoadData=============");
			// Raises the bar to 10 percent, then starts resource preloading and initialises the
			// inventory.
			stepOfLoading = StepOfLoading.FinishLoadData;
			LoadPlayerPrefs();
			Inventory.Instance.Init();
			SharedData.Instance.isRestart = true;
		}
		private void LoadPlayerPrefs()
		{
			Debug.Log("Loading_LoadPlayerPrefs=============");
			ResourceManager.Instance.StartPreloading(new ResourceManager.ON_FINISH_PRELOAD(OnFinish_ResourcePreload), this.i_objHiddenObjectContainer);
		}
		public void OnFinish_ResourcePreload()
		{
			Debug.Log("Loading_OnFinish_ResourcePreload=============");
			// The bar moves to 30 percent and player-pref updates are re-enabled before the main
			// scene load begins.
			stepOfLoading = StepOfLoading.FinishResourcePreload;
			PlayerPrefsManager.Instance.Allow_UpdatePlayerPrefs(true);
			Start_InitBilling();
		}
		private void Start_InitBilling()
		{
			Debug.Log("Loading_Start_InitBilling=============");
			StartLobby();
		}
		private void StartLobby()
		{
			Debug.Log("Loading_StartLobby=============");
			StartCoroutine(LoadMainScene());
		}
		private IEnumerator LoadMainScene()
		{
			Debug.Log("Loading_LoadMainScene=============");
			// Setting FinishInitBilling (50) switches Update to the 50-to-100 range driven by
			// fillAmountOfFillImage.
			this.stepOfLoading = StepOfLoading.FinishInitBilling;
			yield return null;
			AsyncOperation async = SceneManager.LoadSceneAsync("Main");
			while (!async.isDone)
			{
				this.fillAmountOfFillImage = async.progress;
				yield return null;
			}
			this.m_bShowLoadingAnimation = false;
		}
		public void StartLoading()
		{
			Debug.Log("Loading_StartLoading=============");
			this.i_txtVersion.text = SharedData.Instance.versionInfo;
			this.i_objLoadingUI.SetActive(true);
			this.i_objLoadingText.SetActive(true);
			this.m_bShowLoadingAnimation = true;
			this.SetTipRandomText();
			base.StartCoroutine(this.PlayLoadingAnimation());
			// GDPR status is computed from the current MCC before the step chain starts, because
			// CheckGDPR reads it.
			SharedData.Instance.isGDPRCountry = this.IsCurrentMccEU();
			this.Step(TotalStep.First);
		}
		private void SetTipRandomText()
		{
			Debug.Log("Loading_SetTipRandomText=============");
			LocalizationPhrase randomPhrase = LocalizationManager.Instance.GetRandomPhrase(DataGID.StringDataGID.TIP.ToString());
			// Without a tip phrase an error is logged and the loading text keeps its existing
			// content.
			if (randomPhrase == null)
			{
				Debug.LogError("Not Tip Phrase!!!, Check Tip Phrase Data");
				return;
			}
			i_objLoadingText.GetComponent<Text>().text = randomPhrase.Text;
		}
		private void setfillAmountOfFillImage(int percent)
		{
			// Divides by 100f so integer percents become slider values, e.g. 80 becomes 0.8.
			this.sliderLoading.value = percent / 100f;
		}
	}
}
