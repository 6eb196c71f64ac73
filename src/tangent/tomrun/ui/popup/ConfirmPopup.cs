/*
 * Shared confirmation dialog, reachable through the static Instance set in Awake. Open pushes it
 * onto the back-button stack and fills the title, body and button group. A button press either
 * closes it and reports the result to the stored callback, or, when the matching isNext flag was
 * passed, only reports the result and leaves it open. ChangeContent refills an open dialog without
 * pushing again.
 */
using UnityEngine;
using tangent.tomrun.ui.game.running;
using UnityEngine.UI;
using tangent.gamelib;
using tangent.gamelib.localization;

namespace tangent.tomrun.ui.popup
{
	public class ConfirmPopup : MonoBehaviour, BackButtonHandler.IBackButtonReceiver {
		public enum BUTTON_TYPE {
			CANCEL_OK,
			OK,
			Exit,
			MAX
		}
		
		public enum RESULT {
			CANCEL,
			OK,
			MAX
		}
		public delegate void ON_CLOSE_CONFIRMPOPUP( RESULT eResult );
		
		// component
		public GameObject i_objConfirmPopup;
		public GameObject i_objButtonType_CancelOK;
		public GameObject i_objButtonType_OK;
		public GameObject i_objButtonType_Exit;
		
		public Text i_txtTitle;
		public Text i_txtContents;
		public Text[] i_txtOK;
		public Text[] i_txtCancel;

		private ON_CLOSE_CONFIRMPOPUP m_fnOnCloseConfirmPopup;
		
		public static ConfirmPopup Instance;


		/// <summary>
		/// When true, OK or Cancel invokes the callback but does not close, pop or hide the dialog.
		/// </summary>
		bool isNextOk;
		bool isNextCancel;
		private void Awake() {


			Debug.Log("ConfirmPopup_Awake=========");

			foreach(Button _button in gameObject.GetComponentsInChildren<Button>(true))
			{
			

				Debug.Log(_button.name+"----------==========");
			}

			Instance = this;
			
			foreach( Text text in i_txtOK )
				text.text = LocalizationManager.Instance.GetPhrase( "UI", "BUTTON_CONFIRM" ).Text;
			foreach( Text text in i_txtCancel )
				text.text = LocalizationManager.Instance.GetPhrase( "UI", "EXIT_CANCEL" ).Text;

			// Hides only when no callback is set yet, so an Open that ran before Awake keeps the
			// dialog shown.
			if( m_fnOnCloseConfirmPopup == null )
				Hide();

			// Inside the Cancel-OK group, the OK button is hidden and the Cancel button is moved
			// 175 units right.
			Button[] btns = i_objButtonType_CancelOK.GetComponentsInChildren<Button>(true);
			for(int i=0;i<btns.Length;i++)
			{
				Debug.Log(btns[i].name+"============---------=========");
				if("Button_OK" == btns[i].name)
				{
					btns[i].gameObject.SetActive(false);
				}
				if("Button_Cancel" == btns[i].name)
				{
					btns[i].gameObject.transform.localPosition = new Vector3(btns[i].gameObject.transform.localPosition.x+175f, btns[i].gameObject.transform.localPosition.y, btns[i].gameObject.transform.localPosition.z);
				}

			
			}

			Text[] texts = i_objButtonType_CancelOK.GetComponentsInChildren<Text>(true);
			for(int i=0;i<texts.Length;i++)
			{
				Debug.Log(texts[i].text+"============---------=========");
				// Any text in that group that exactly matches the first string is replaced with
				// the second.
				if(texts[i].text == "取消")
				{
					texts[i].text = "确定";
				}
			}

			
		}

		/// <summary>
		/// Clears the callback and the static Instance; Instance stays null until Awake runs again.
		/// </summary>
		public void DataClear()
		{
			Debug.Log("ConfirmPopup_DataClear=========");
			
			m_fnOnCloseConfirmPopup = null;

			Instance = null;

			

		}
		
		public void Open( string strTitle, string strContents, ON_CLOSE_CONFIRMPOPUP fnOnCloseConfirmPopup=null, BUTTON_TYPE eButtonType = BUTTON_TYPE.CANCEL_OK , bool _isNextOK = false , bool _isNextCancel = false) {
			Debug.Log("ConfirmPopup_Open=============");

			BackButtonHandler.Instance.Push(this, false);

			m_fnOnCloseConfirmPopup = fnOnCloseConfirmPopup;
			i_txtTitle.text = strTitle;
			i_txtContents.text = strContents;
			this.isNextOk = _isNextOK;
			this.isNextCancel = _isNextCancel;


			// Any body text containing this word is replaced with a fixed message.
			if(i_txtContents.text.Contains("钻石"))
			{
				i_txtContents.text = "钻石的数目不足！";
			}

			Debug.Log ("==========strTitle"+i_txtTitle.text);
			Debug.Log ("==========strContents"+i_txtContents.text);
			Debug.Log ("===========_isNextOK");
			Debug.Log ("===========_isNextCancel");


			switch(eButtonType)
			{
			case BUTTON_TYPE.OK:
				i_objButtonType_CancelOK.SetActive(false);
				i_objButtonType_OK.SetActive(true);
				i_objButtonType_Exit.SetActive(false);
				break;
			case BUTTON_TYPE.CANCEL_OK:
				i_objButtonType_CancelOK.SetActive(true);
				i_objButtonType_OK.SetActive(false);
				i_objButtonType_Exit.SetActive(false);
				break;
			case BUTTON_TYPE.Exit:
				i_objButtonType_CancelOK.SetActive(false);
				i_objButtonType_OK.SetActive(false);
				i_objButtonType_Exit.SetActive(true);
				break;


			}


			i_objButtonType_CancelOK.SetActive(true);
			i_objButtonType_OK.SetActive(false);
			i_objButtonType_Exit.SetActive(false);
			i_objConfirmPopup.SetActive( true );
		}

		/// <summary>
		/// Same filling as Open, but without pushing onto the back-button stack, so it is meant for
		/// a dialog that is already open, such as from an isNext callback.
		/// </summary>
		public void ChangeContent( string strTitle, string strContents, ON_CLOSE_CONFIRMPOPUP fnOnCloseConfirmPopup=null, BUTTON_TYPE eButtonType = BUTTON_TYPE.CANCEL_OK , bool _isNextOK = false , bool _isNextCancel = false)
		{
			m_fnOnCloseConfirmPopup = fnOnCloseConfirmPopup;
			i_txtTitle.text = strTitle;
			i_txtContents.text = strContents;
			this.isNextOk = _isNextOK;
			this.isNextCancel = _isNextCancel;
			
			switch(eButtonType)
			{
			case BUTTON_TYPE.OK:
				i_objButtonType_CancelOK.SetActive(false);
				i_objButtonType_OK.SetActive(true);
				i_objButtonType_Exit.SetActive(false);
				break;
			case BUTTON_TYPE.CANCEL_OK:
				i_objButtonType_CancelOK.SetActive(true);
				i_objButtonType_OK.SetActive(false);
				i_objButtonType_Exit.SetActive(false);
				break;
			case BUTTON_TYPE.Exit:
				i_objButtonType_CancelOK.SetActive(false);
				i_objButtonType_OK.SetActive(false);
				i_objButtonType_Exit.SetActive(true);
				break;
				
				
			}
			
			
			
			i_objConfirmPopup.SetActive( true );
		}
		
		/// <summary>
		/// The callback runs before Hide, so anything it shows on i_objConfirmPopup is hidden right
		/// after.
		/// </summary>
		private void Close( RESULT eResult ) {
			Debug.Log("ConfirmPopup_Close=========");

			BackButtonHandler.Instance.Pop( this );

			if( m_fnOnCloseConfirmPopup != null )
				m_fnOnCloseConfirmPopup( eResult );
			
			Hide();
		}
		private void Hide() {
			i_objConfirmPopup.SetActive( false );
		}
		
		public void OnClick_BackButton() {
			OnClick_Cancel();
		}
		
		/// <summary>
		/// Back goes through here as well, so the back key obeys the isNextCancel flag.
		/// </summary>
		public void OnClick_Cancel() {
			Debug.Log("ConfirmPopup_OnClick_Cancel=========");
			if (isNextCancel)
			{				
				if( m_fnOnCloseConfirmPopup != null )
					m_fnOnCloseConfirmPopup( RESULT.CANCEL );

			}else
			{
				Close( RESULT.CANCEL );
				// Continue.instance.Close(true) is called only on the closing path and needs that
				// instance to exist.
				Continue.instance.Close(true);
			}
		}
		public void OnClick_OK() {
			Debug.Log("ConfirmPopup_OnClick_OK=========");

			if (isNextOk) 
			{	
				if( m_fnOnCloseConfirmPopup != null )
					m_fnOnCloseConfirmPopup( RESULT.OK );

			} else {
				Close( RESULT.OK );
			}
		}
	}
	
}
