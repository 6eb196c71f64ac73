/*
 * Shows an award popup with a localized title, the award name, a bronze, silver or gold label, and
 * the reward icon and count. It closes on tap, on back, or automatically after five seconds, then
 * runs the optional callback given to Open. While open it is registered with BackButtonHandler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using tangent.gamelib.localization;
using tangent.tomrun.data;
using tangent.tomrun.item;

namespace tangent.tomrun.ui.popup
{
	public class AwardReward : MonoBehaviour, BackButtonHandler.IBackButtonReceiver {
		public Text i_txtAwardTitle;
		public Text i_txtAwardName;
		public Text i_txtAwardType;
		public Image i_imgRewardIcon;
		public Text i_txtRewardCount;
		public Text i_txtOK;
		
		public delegate void ONCLOSE();
		private ONCLOSE m_fnOnClose;

		private bool m_bOpened;
		private GameObject m_characterModel;

		private void Awake() {
			if( !m_bOpened )
				gameObject.SetActive( false );
		}
		
		public void Open( string strAwardName, int nAwardType, int nRewardItemID, int nRewardCount, ONCLOSE fnOnClose=null ) {
			Debug.Log ("AwardReward_Open==============");
			m_fnOnClose = fnOnClose;
			// Set before activation so that Awake, if it runs during SetActive, does not hide the
			// popup.
			m_bOpened = true;
			
			gameObject.SetActive( true );
			
			BackButtonHandler.Instance.Push( this, false );
			
			Init( strAwardName, nAwardType, nRewardItemID, nRewardCount );
			
		}
		/// <summary>
		/// The callback is cleared before it runs, so a second Close does not call it again and a
		/// callback that opens the popup again keeps the callback it passes.
		/// </summary>
		private void Close() {
			m_bOpened = false;
			
			BackButtonHandler.Instance.Pop( this );
			gameObject.SetActive( false );
			
			if( m_fnOnClose != null ) {
				ONCLOSE fnOnClose = m_fnOnClose;
				m_fnOnClose = null;
				fnOnClose();
			}
		}
		
		public void OnClick_BackButton() {
			OnClick_Tap();
		}
		
		public void OnClick_Tap() {
			Close();
		}
		
		
		private void Init( string strAwardName, int nAwardType, int nRewardItemID, int nRewardCount ) {
			// 타이틀
			i_txtAwardTitle.text = LocalizationManager.Instance.GetPhrase( "UI", "AWARDS_TITLE" ).Text;
			
			i_txtAwardName.text = strAwardName;
			
			// Values other than 0, 1 and 2 leave the type label with whatever text it had before.
			switch( nAwardType ) {
			case 0:	i_txtAwardType.text = LocalizationManager.Instance.GetPhrase( "UI", "AWARDS_BRONZE" ).Text;	break;
			case 1:	i_txtAwardType.text = LocalizationManager.Instance.GetPhrase( "UI", "AWARDS_SILVER" ).Text;	break;
			case 2:	i_txtAwardType.text = LocalizationManager.Instance.GetPhrase( "UI", "AWARDS_GOLD" ).Text;	break;
			}
			
			i_imgRewardIcon.sprite = ItemDataManager.Instance.GetById( nRewardItemID ).IconSprite;
			// For example, a count of 5 shows as "x 5".
			i_txtRewardCount.text = string.Format( "x {0}", nRewardCount );
			
			
			i_txtOK.text = LocalizationManager.Instance.GetPhrase( "UI", "EXIT_OK" ).Text;


			// Deactivating the GameObject stops its coroutines, so closing early by tap also
			// cancels this timer.
			StartCoroutine(Play_Wait());
		}
		
		


		IEnumerator Play_Wait() {
			yield return new WaitForSeconds(5f);

			Close ();
		}
	}
	
}
