/*
 * Shows a tabbed panel and registers it with BackButtonHandler so that the back key closes it.
 * TabManager holds the TabWindow list: opening a tab closes every other window and then opens the
 * chosen one. A TabWindow disables its TabButton while it is open, so the current tab can't be
 * pressed again, and switches its companion objects on and off with itself. UITestLayer is a
 * separate overlay that closes on back or on any primary mouse press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

namespace tangent.tomrun.ui.lobby
{
	public class TabButton : MonoBehaviour {
		public void Enable() { SetEnable( true ); }
		public void Disable() { SetEnable( false ); }

		private void SetEnable( bool bEnable ) {
			GetComponent<Button>().interactable = bEnable;
		}
	}

	public class TabManager : MonoBehaviour, BackButtonHandler.IBackButtonReceiver {
		public List< TabWindow > i_listTabWindow;

		/// <summary>
		/// Needs at least one window in the list, because tab 0 is opened by index. The panel is
		/// pushed before it is activated.
		/// </summary>
		public void Open( bool isPrevClose = false ) {
			Debug.Log (gameObject.name + "===TabManager_Open01------------");
			// currentSelectedGameObject is null when nothing is selected, as when opening from code
			// rather than a button click, so its name is logged only when there is one.
			GameObject objSelected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
			Debug.Log ((objSelected != null ? objSelected.name : "")+"------()()()---------" + 0);
			BackButtonHandler.Instance.Push( this,isPrevClose);
			gameObject.SetActive( true );

			OpenTab( 0 );
		}
		/// <summary>
		/// An index outside the list makes OpenTab throw from the List indexer after the panel is
		/// already pushed and shown.
		/// </summary>
		public void Open( int n,bool isPrevClose = false ) {
			Debug.Log (gameObject.name + "===TabManager_Open02------------");

			GameObject objSelected = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
			Debug.Log ((objSelected != null ? objSelected.name : "")+"------()()()---------" + n);
			BackButtonHandler.Instance.Push( this,isPrevClose );
			gameObject.SetActive( true );

			OpenTab( n );
		}
		/// <summary>
		/// Pops from the back-button stack, then hides through CloseForce. CloseForce alone skips
		/// the pop.
		/// </summary>
		public void Close() {	
			Debug.Log (gameObject.name + "TabManager_Close------------");

			BackButtonHandler.Instance.Pop( this );
			CloseForce();
		}
		public void CloseForce() {
			Debug.Log (gameObject.name + "===TabManager_CloseForce------------");

			// The windows are closed while the panel is still active, so each Close and
			// OnPreDisabled hook runs before the parent goes inactive.
			CloseAll();
			gameObject.SetActive( false );
		}
		
		public void OnClick_BackButton() {
			Debug.Log (gameObject.name + "===TabManager_OnClick_BackButton------------");

			Close();
		}
		public void OnClick_Close() {
			Debug.Log (gameObject.name + "===TabManager_OnClick_Close------------");

			Close();
		}

		/// <summary>
		/// Windows are compared by reference. Passing null, or a window not in the list, closes
		/// every window and opens none, which is how CloseAll works.
		/// </summary>
		public void OpenTab( TabWindow objOpen ) {
			Debug.Log (gameObject.name + "===TabManager_OpenTab01------------");
	
			TabWindow objPrevFocusTabWindow = null;

			foreach( TabWindow objWindow in i_listTabWindow ) {
				if( objWindow == objOpen )
					objPrevFocusTabWindow = objWindow;
				else
					objWindow.Close();
			}

			if( objPrevFocusTabWindow != null ) {
				objPrevFocusTabWindow.Open();

				// Without the includeInactive flag only active children are returned; the window
				// has just been opened, so these are its visible items.
				Transform[] trfChildren =objPrevFocusTabWindow.GetComponentsInChildren<Transform>();
				int nStoreItemCount = 0;

				for (int i = 0; i < trfChildren.Length; i++) {
					Debug.Log (trfChildren[i].name+"----=======--------=========-=-=-=");

					// Unity names instantiated copies "<name>(Clone)". Only the first three such
					// items in hierarchy order stay visible; with five items, the fourth and fifth
					// are hidden.
					if(trfChildren[i].name == "ProductItem_Store(Clone)") {
						nStoreItemCount++;
						if(nStoreItemCount>3)
							trfChildren[i].gameObject.SetActive(false);
					}
				}


				// Inactive Text components are included, so labels hidden at this moment are also
				// replaced when their text is exactly "Equip".
				Text[] CText = objPrevFocusTabWindow.GetComponentsInChildren<Text>(true);
				for (int i = 0; i < CText.Length; i++) {
					Debug.Log (CText[i].text+"()()()()()(=========="+CText[i].name);
					if(CText[i].text =="Equip") {
						CText[i].text = "装备";

					}
				
				}


			}
		}

		public void OpenTab( int nTabIndex ) {
			Debug.Log (gameObject.name + "===TabManager_OpenTab02------------");

			OpenTab( i_listTabWindow[ nTabIndex ] );
		}
		public void CloseAll() {
			Debug.Log (gameObject.name + "===TabManager_CloseAll------------");

			OpenTab( null );
		}
	}

	public class TabWindow : MonoBehaviour {
		public TabButton i_objTabButton;
		public List< GameObject > i_listEnableTogetherObject;
		protected bool m_bInit;
		protected bool m_bOpen;


		public void Open() {
			// The tab's button is disabled while its window is open and enabled again in Close.
			i_objTabButton.Disable();
			gameObject.SetActive( true );
			foreach( GameObject g in i_listEnableTogetherObject )
				g.SetActive( true );
			
			m_bOpen = true;
			OnOpen();
		}
		protected virtual void OnOpen() {
		}

		/// <summary>
		/// Returns the first companion object that carries a component of the given type, or null
		/// when none does.
		/// </summary>
		protected GameObject FindEnableTogetherObjectByComponentType( System.Type typeComponent ) {
			foreach( GameObject g in i_listEnableTogetherObject ) {
				if( g.GetComponent( typeComponent ) != null )
					return g;
			}

			return null;
		}
		
		public virtual void Close() {
			m_bOpen = false;

			foreach( GameObject objEnableTogether in i_listEnableTogetherObject ) {
				// The hook is on a component of the object, not on the GameObject itself.
				INeedOnPreDisabled objPreDisabled = objEnableTogether.GetComponent<INeedOnPreDisabled>();
				if( objPreDisabled != null )
					objPreDisabled.OnPreDisabled();
				
				objEnableTogether.SetActive( false );
			}
			
			gameObject.SetActive( false );
			i_objTabButton.Enable();
		}
	}

	public class UITestLayer : MonoBehaviour, BackButtonHandler.IBackButtonReceiver {
		private bool m_bActivateTouch;
		

		private bool m_isOpened;

		public void Open() {
			Debug.Log("UITestLayer_Open=================");
			// The guard stops a second Open from pushing the layer onto the back-button stack
			// twice.
			if (!m_isOpened) {
				gameObject.SetActive(true);
				BackButtonHandler.Instance.Push(this, false);
				m_bActivateTouch = true;
				m_isOpened = true;
				Debug.Log ("UITestLayer::Opened");
			}
		}
		
		private void Close() {

			// While touch is disabled, both back and taps leave the layer open.
			if( m_bActivateTouch == false )
				return;
			BackButtonHandler.Instance.Pop( this );
			gameObject.SetActive( false );
			m_isOpened = false;
			Debug.Log ("UITestLayer::Closed");
		}
		
		public void EnableTouch() {
			m_bActivateTouch = true;
		}
		
		private void DisableTouch() {
			m_bActivateTouch = false;
		}
		
		public void OnClick_BackButton() {
			Close();
		}

		private void Update() {
			// Update only runs while the layer is active, and Close deactivates it, so a single
			// press closes it once.
			if(Input.GetMouseButtonDown(0)) {
				Close ();
			}
		}
	}
	
}
