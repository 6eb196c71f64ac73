/*
 * Shows the store popup. It fills a shared item holder with an event product list followed by a
 * regular game-cash list, and shows the refund object only when the localization language is
 * Korean. The lists are built once in Awake and rebuilt whenever the static OnResetData event
 * fires while the popup is open, because Open subscribes SetData and Close removes it. Closing
 * also resets the in-game continue display with the current peanut count and the run's continue
 * key count.
 */
using UnityEngine;
using tangent.gamelib;
using tangent.gamelib.localization;
using tangent.tomrun.data;
using tangent.tomrun.item;
using tangent.tomrun.ui.game;
using tangent.tomrun.ui.lobby.store;

namespace tangent.tomrun.ui.popup
{
	public class StorePopup : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
	{
		public delegate void ON_RESET_DATA();
		/// <summary>
		/// Static, so one invocation rebuilds every subscribed popup; it stays null while no popup
		/// is subscribed.
		/// </summary>
		public static ON_RESET_DATA		OnResetData;

		public Transform				i_tfmItemHolder;

		public EventProductList			i_objEventProductList;

		public RegularProductList		i_objRegularProductList;

		public GameObject				i_objRefund;

		private bool					m_bInit;
		private bool					m_bOpen;

		//============================ Property ============================
		public bool IsOpen
		{
			get
			{
				return m_bOpen;
			}
		}
		//==================================================================

		//============================ Init ============================
		private void Awake()
		{
			if(!m_bInit)
			{
				SetData();

				m_bInit = true;

				if(string.Compare(LocalizationManager.Instance.Language, SystemLanguage.Korean.ToString()) == 0)
				{
					i_objRefund.SetActive(true);
				}
				else
				{
					i_objRefund.SetActive(false);
				}
			}
		}

		private void SetData()
		{
			// Clears the holder first so that a rebuild does not duplicate items; event products
			// are added before regular ones.
			GameObjectTool.RemoveAllChild( i_tfmItemHolder );

			CreateEventProductList();

			CreateRegularProductList();
		}

		private void CreateEventProductList()
		{
			i_objEventProductList.SetData(i_tfmItemHolder);
		}

		private void CreateRegularProductList()
		{
			string regularCaption = LocalizationManager.Instance.GetPhrase("UI", "SHOP_SUBTITLE_STORE").Text;

			i_objRegularProductList.SetData(i_tfmItemHolder, ITEM_CATEGORY_TYPE.GAME_CASH, regularCaption);
		}
		//==============================================================

		//============================ UI ============================
		public void Open()
		{
			OnResetData += new ON_RESET_DATA(SetData);

			m_bOpen = true;

			gameObject.SetActive(true);
		}

		public void Close()
		{
			OnResetData -= new ON_RESET_DATA(SetData);

			CloseForce();
		}

		/// <summary>
		/// Does not unsubscribe, so a popup closed only through this method keeps rebuilding on
		/// OnResetData.
		/// </summary>
		public void CloseForce()
		{
			m_bOpen = false;

			gameObject.SetActive(false);

			long currentCount = Inventory.Instance.GetItemCount(ITEM_PREDEFINED_ID.PEANUT);

			long continueKeyCount = GameDataManager.Instance.RunningData.KeyForContinue;

			GameUIManager.Instance.i_objContinue.Reset(currentCount, continueKeyCount, 0.5f);
		}

		public void OnClick_BackButton()
		{
			Close();
		}

		public void OnClick_Close()
		{
			Close();
		}
		//==============================================================
	}
}
