/*
 * Builds the game-cash product list into a holder on first Open only, and shows it as a
 * back-button-aware popup.
 */
using UnityEngine;
using tangent.tomrun.ui.lobby.store;
using tangent.gamelib;
using tangent.tomrun.item;

namespace tangent.tomrun.ui.popup
{
	public class AssetStore : MonoBehaviour, BackButtonHandler.IBackButtonReceiver {
		public Transform i_tfmItemHolder;
		public RegularProductList i_objRegularProductList;
		
		private bool m_bInit;
		private bool m_bOpened;
		
		private void Awake() {
			m_bInit = false;
			// Open sets m_bOpened before activating the object, so when activation triggers Awake
			// the popup stays visible. Otherwise it starts hidden.
			if( !m_bOpened )
				gameObject.SetActive( false );
		}
		
		public void Open() {
			Debug.Log ("AssetStore_Open================");
			BackButtonHandler.Instance.Push( this ,false);
			m_bOpened = true;
			
			gameObject.SetActive( true );
			
			if( !m_bInit ) {
				SetData();
				m_bInit = true;
			}
		}
		public void Close() {
			BackButtonHandler.Instance.Pop( this );
			CloseForce();
		}
		/// <summary>
		/// Hides without popping from the back-button stack.
		/// </summary>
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
		
		private void SetData() {
			// The holder is emptied before RegularProductList fills it, so products are not
			// duplicated.
			GameObjectTool.RemoveAllChild( i_tfmItemHolder );
			
			CreateAssetProductList();
		}
		
		private void CreateAssetProductList() {
			i_objRegularProductList.SetData( i_tfmItemHolder, ITEM_CATEGORY_TYPE.GAME_CASH, null );
			
		}
	}
}
