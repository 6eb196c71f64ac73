/*
 * Plain show and hide overlay with no back-button handling; m_bOpened keeps Awake from hiding it
 * when Open ran first.
 */
using UnityEngine;

namespace tangent.tomrun.ui.popup
{
	public class ConnectBilling : MonoBehaviour {
		private bool m_bOpened;
		
		
		private void Awake() {
			if( !m_bOpened )
				gameObject.SetActive( false );
		}
		
		public void Open() {
			m_bOpened = true;
			gameObject.SetActive( true );
		}
		public void Close() {
			m_bOpened = false;
			gameObject.SetActive( false );
		}
		
	}
	
}
