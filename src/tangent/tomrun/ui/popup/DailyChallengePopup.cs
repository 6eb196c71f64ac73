/*
 * Daily challenge popup that registers with BackButtonHandler on Open and pops on Close.
 * CloseForce only hides it. Because m_bOpened is set before activation, Awake leaves it visible
 * when Open came first.
 */
using UnityEngine;
using tangent.tomrun.ui.lobby.mission;

namespace tangent.tomrun.ui.popup
{
	public class DailyChallengePopup : MonoBehaviour, BackButtonHandler.IBackButtonReceiver {
		private bool m_bOpened;

		private void Awake() {
			if( !m_bOpened )
				gameObject.SetActive( false );
		}
		
		public void Open() {
			Debug.Log ("DailyChallengePopup_Open============");
			// Pushed before activation, matching the other popups.
			BackButtonHandler.Instance.Push( this, false );
			m_bOpened = true;
			
			gameObject.SetActive( true );
			
			UpdateUI();
		}
		public void Close() {
			BackButtonHandler.Instance.Pop( this );
			CloseForce();
		}
		
		public void CloseForce() {
			m_bOpened = false;
			gameObject.SetActive( false );
		}
		
		public void OnClick_BackButton() {
			Close();
		}
		public void OnClick_Close() {
			Close();
		}
		
		private void UpdateUI() {
		}
	}
	
}
