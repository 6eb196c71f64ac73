using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.item;
using tangent.tomrun.ui.popup;
using tangent.gamelib.localization;
using tangent.tomrun.ui;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.game.running {

public class Continue : MonoBehaviour, BackButtonHandler.IBackButtonReceiver {

	public delegate void ONCLOSE(bool bContinue);
	
	public Image		i_imgClock;
	public RectTransform  i_rtfmRemainKey;
	public Text		i_txtRemainKey;
	public RectTransform  i_rtfmCost;
	public Text		i_txtCost;
	public Button		i_btnContinue;
	public Text		i_txtSaveMe;
	public Image	 i_imgAd;
	public Text		i_txtAdCount;
	public Text      i_txtAdInfo;
	
	private const string configKeyADContinue = "AdReward_Countinue";
	private string[] configValues;
	
	private ONCLOSE m_fnOnClose;
	
	private bool m_bOpened = false;
	private float m_fInhibitBackButtonTime;
	
	private float m_fOpenTime;
	
	private bool isRemainDia;
	private long m_lShortageDia;
	
	private bool isPause = false;

	private bool m_bViewAD = false;


	public static Continue instance;

	private void Awake () {
		Debug.Log("Continue_Awake===================");
		instance = this;


		foreach(Text txt in this.gameObject.GetComponentsInChildren<Text>())
		{
			Debug.Log(txt.text + "--------==========--------" + txt.name);
		}
		if(!m_bOpened) this.gameObject.SetActive(false);
	}
	
	private void Open () {
		Debug.Log("Continue_Open===================");
		m_bOpened = true;


		this.gameObject.SetActive(true);
		BackButtonHandler.Instance.Push(this);
		m_fOpenTime = Time.time;
	}
	
	public void Close (bool bContinue = false) {
		Debug.Log("Continue_Close===================");
		// 애드팝콘 : 컨티니뉴 닫을때 배너 숨기기 
		#if UNITY_ANDROID
		AndroidJavaClass API_class = new AndroidJavaClass("com.asc.sdk.test.MainActivity");
		AndroidJavaObject jinstance = API_class.CallStatic<AndroidJavaObject>("GetInstance");
		jinstance.Call("hideBanner");
		#endif
		m_bOpened = false;
		BackButtonHandler.Instance.Pop(this);
		this.gameObject.SetActive(false);
		if(m_fnOnClose != null) {
			m_fnOnClose(bContinue);
			m_fnOnClose = null;
		}
	}
	
	public void OnClick_BackButton () {
		Debug.Log("Continue_OnClick_BackButton===================");
		OnClick_Blank();
	}
	
	public void OnClick_Blank () {
		Debug.Log("Continue_OnClick_Blank===================");
		if((Time.time - m_fOpenTime) < m_fInhibitBackButtonTime) return;
		
		Close(false);
	}
	
	public void OnClick_SaveMe () {
		Debug.Log("Continue_OnClick_SaveMe===================");
		if(isRemainDia)
		{
			Close(true);
		}
		else
		{
			StopCoroutine("PlayClock");
			ConfirmPopup.Instance.Open(
				LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_NOT_ENOUGH_DIA_TITLE").Text,
				string.Format(LocalizationManager.Instance.GetPhrase("UI", "NOTIFY_NOT_ENOUGH_DIA").Text, m_lShortageDia),	
				delegate(ConfirmPopup.RESULT result) {
					if(result == ConfirmPopup.RESULT.OK) {
						PopupManager.Instance.i_objStorePopup.Open();
					}
					else {
						long lRemainKey = Inventory.Instance.GetItemCount (ITEM_PREDEFINED_ID.PEANUT);
						long lKeyForContinue = GameDataManager.Instance.RunningData.KeyForContinue;
						GameUIManager.Instance.i_objContinue.Reset(lRemainKey, lKeyForContinue);
					}
				}, 
				ConfirmPopup.BUTTON_TYPE.CANCEL_OK
				);
		}
	}


	public void Reset(long lRemainKey, long lKeyForContinue , float fInhibitBackButtonTime = 0.5f){
		Debug.Log("Continue_Reset===================");
		m_fInhibitBackButtonTime = fInhibitBackButtonTime;

		isRemainDia = (lRemainKey >= lKeyForContinue);
		if(!isRemainDia)
		{
			m_lShortageDia = lKeyForContinue - lRemainKey;
			print("shortage "+m_lShortageDia);
		}
		
		i_btnContinue.interactable = true;
		SetRemainKey(lRemainKey);
		SetCost(lKeyForContinue);
		StartClock();
		
		SetAdUI();
	}
	
	
	public void Init (ONCLOSE fnOnClose, long lRemainKey, long lKeyForContinue , float fInhibitBackButtonTime = 0.5f) {
		Debug.Log("Continue_Init---------------=============");
		m_fnOnClose = fnOnClose;
		
		m_fInhibitBackButtonTime = fInhibitBackButtonTime;
		
		isRemainDia = (lRemainKey >= lKeyForContinue);
		if(!isRemainDia)
		{
			m_lShortageDia = lKeyForContinue - lRemainKey;
		}
			
		i_btnContinue.interactable = true;
		if(!m_bOpened) Open();
		SetRemainKey(lRemainKey);
		SetCost(lKeyForContinue);
		StartClock();

		SetAdUI();
	}

	private void SetRemainKey(long lRemainKey) {
		Debug.Log("Continue_SetRemainKey===================");
			// 리스폰 할때 남은 다이아
			AdjustTextUIWidth(i_rtfmRemainKey, 160, 26, lRemainKey);
			i_txtRemainKey.text = lRemainKey.ToString();
		i_txtSaveMe.text = LocalizationManager.Instance.GetPhrase("UI", "CONTINUE_TEXT").Text;
	}

	private void AdjustTextUIWidth(RectTransform rtfmTarget, float fDefault, float fPerDigit, long lValue) {
		Debug.Log("Continue_AdjustTextUIWidth===================");
		int nDigit = (lValue < 1) ? 0 : (int)System.Math.Log10(lValue);
		float x = (fDefault + fPerDigit * nDigit);
		float y = rtfmTarget.rect.height;
		rtfmTarget.sizeDelta = new Vector2(x, y);
	}
		
	private void SetCost(long lKey) {
		Debug.Log("Continue_SetCost===================");
			AdjustTextUIWidth(i_rtfmCost, 50, 38, lKey);
			i_txtCost.text = "x" + lKey.ToString();
	}
	
	private void StartClock () {
		Debug.Log("Continue_StartClock===================");
		i_imgClock.fillAmount = 0.0f;
		StartCoroutine("PlayClock");
	}
	
	private IEnumerator PlayClock () {
		Debug.Log("Continue_PlayClock===================");
		float fLimitTime = TomInGameConfig.config.continueTime;
		float fElapsedTime = 0.0f;
		while(fElapsedTime < fLimitTime) {
			if(m_bViewAD)
			{
				fElapsedTime = 0.0f;
				yield return null;
				continue;
			}
			
			if(isPause)
			{
				yield return null;
				continue;
			}
			yield return null;
			fElapsedTime += Time.unscaledDeltaTime;
			i_imgClock.fillAmount = fElapsedTime / fLimitTime;
		}
		
		Close();
	}

	private void SetAdUI()
	{
		Debug.Log("Continue_SetAdUI===================");

		configValues = tangent.tomrun.data.EtcConfigManager.Instance.GetString (configKeyADContinue).Split(new char[] { ':' });
		i_imgAd.sprite = ItemDataManager.Instance.GetById ((ITEM_PREDEFINED_ID)System.Enum.Parse (typeof(ITEM_PREDEFINED_ID), configValues [0])).IconSprite;
		i_txtAdCount.text = string.Format ("x{0}", configValues [1]);
		i_txtAdInfo.text = LocalizationManager.Instance.GetPhrase ("UI", "RESULT_ADS_TEXT").Text; 


	}

	public void OnClick_AdRewardVideo()
	{
		Debug.Log("Continue_OnClick_AdRewardVideo===================");
		m_bViewAD = true;

		UIManager.Instance.ShowAdRewardVideo (OnCloseAdRewardVideo, true);
	}



	void OnCloseAdRewardVideo(bool isSuccess)
	{
		if (isSuccess == true) 
		{
			configValues = tangent.tomrun.data.EtcConfigManager.Instance.GetString (configKeyADContinue).Split(new char[] { ':' });	
			ITEM_PREDEFINED_ID itemId = (ITEM_PREDEFINED_ID)System.Enum.Parse (typeof(ITEM_PREDEFINED_ID), configValues [0]);
			Inventory.Instance.AddItem (itemId, long.Parse( configValues [1]));
			PopupManager.Instance.i_objADRewardPopup.Open (itemId, long.Parse (configValues [1]), ADRewardOnClose);
		}
		else 
		{
			m_bViewAD = false;
		}
	}

	private void ADRewardOnClose()
	{
		m_bViewAD = false;
	}

		public void OnApplicationPause(bool _isPause)
		{	
			Debug.Log("Continue_OnApplicationPause===================");

			if(_isPause && GameDataManager.Instance.RunningData != null && GameDataManager.Instance.RunningData.CurrentState == RunningData.State.DEAD)
			{
				isPause = true;
			}
			else
			{
				isPause = false;
			}
		}
	}
}
