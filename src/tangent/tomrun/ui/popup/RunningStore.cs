/*
 * Manages a running-store popup that joins the back-button stack while open and builds its product
 * list only on the first Open after Awake. SetData clears the item holder and hands it to
 * RunningProductList to fill. Close pops the back button and then hides the popup, while
 * CloseForce only hides it.
 */
using UnityEngine;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.popup
{
	public class RunningStore : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
	{
		public Transform			i_tfmItemHolder;

		public RunningProductList	i_objRunningProductList;

		private bool				m_bInit					= false;
		private bool				m_bOpened               = false;

		void						Awake()
		{
			// Resetting m_bInit here makes the list rebuild on the first Open after each Awake.
			m_bInit				= false;

			if (!m_bOpened)
				gameObject.SetActive(false);
		}

		public void					Open()
		{
			UnityEngine.Debug.Log("RunningStore_Open=============");

			BackButtonHandler.Instance.Push(this);
			m_bOpened				= true;

			gameObject.SetActive(true);

			// Later Opens reuse the items already built.
			if (!m_bInit)
			{
				SetData();

				m_bInit				= true;
			}
		}

		public	void				Close()
		{
			BackButtonHandler.Instance.Pop(this);
			CloseForce();
		}

		/// <summary>
		/// Unlike Close, this leaves the back-button stack untouched.
		/// </summary>
		public	void				CloseForce()
		{
			m_bOpened				= false;
			gameObject.SetActive(false);
		}

		public	void				OnClick_BackButton()
		{
			Close();
		}

		public	void				OnClick_Close()
		{
			Close();
		}

		private	void				SetData()
		{
			// Old children are removed first so that a rebuild does not add a second copy of each
			// product.
			gamelib.GameObjectTool.RemoveAllChild(i_tfmItemHolder);

			CreateRunningProductList();
		}

		private void				CreateRunningProductList()
		{
			i_objRunningProductList.SetData(i_tfmItemHolder);
		}
	}
}
