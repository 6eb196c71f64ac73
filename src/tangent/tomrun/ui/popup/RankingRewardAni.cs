/*
 * Shows a ranking reward popup with the rank, the reward item's icon and count, and the player's
 * current character model holding a trophy. Open sets the close callback, registers with the
 * back-button stack, fills the UI and acquires a model from the resource manager. Close undoes
 * this in reverse: it pops the back button, hides the object, releases the model, and then runs
 * the callback. A tap or the back button both go through OnClick_Tap, which closes unless taps are
 * being ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.data;
using tangent.tomrun.resource;

namespace tangent.tomrun.ui.popup
{
	public class RankingRewardAni : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
	{
		public GameObject ObjTrophy;
	    private GameObject	m_characterModel        = null;

		public Transform    i_tfmTom;
		public Text         i_txtRank;
		public Image        i_imgRewardIcon;
		public Text         i_txtRewardCount;

		public	delegate void	ONCLOSE();

		private ONCLOSE		m_fnOnClose	            = null;
		/// <summary>
		/// Tracks whether Open has run, so that Awake does not hide a popup that was opened before
		/// its first activation.
		/// </summary>
		private bool		m_bOpened	            = false;
		private bool		m_bIgnoreTap	        = false;

		void					Awake()
		{
			if (!m_bOpened)
				gameObject.SetActive(false);
		}

		/// <summary>
		/// The caller supplies the rank, the reward item id and the reward count. fnOnClose, if
		/// given, runs once when the popup closes.
		/// </summary>
		public void				Open(int nRank = 99, int nRewardItemID = 2, int nRewardItemCount = 9999, ONCLOSE fnOnClose = null)
		{
			UnityEngine.Debug.Log("RankingRewardAni_Open==============");
			m_fnOnClose				= fnOnClose;
			m_bOpened				= true;

			gameObject.SetActive(true);
			BackButtonHandler.Instance.Push(this);

			Init(nRank, nRewardItemID, nRewardItemCount);

			AttachTom();
		}

		private void			Close()
		{
			m_bOpened				= false;

			BackButtonHandler.Instance.Pop(this);
			gameObject.SetActive(false);

			DetachTom();

			// The callback is cleared after it runs, so a later Close without a new Open does not
			// fire it again.
			if (m_fnOnClose != null)
			{
				m_fnOnClose();
				m_fnOnClose			= null;
			}
		}

		public	void			OnClick_BackButton()
		{
			OnClick_Tap();
		}

		public	void			OnClick_Tap()
		{
			if (!m_bIgnoreTap)
				Close();
		}

		private	void			Init(int nRank, int nRewardItemID, int nRewardItemCount)
		{
			i_txtRank.text			= nRank.ToString();
			// The icon comes from the item table entry whose id is nRewardItemID.
			i_imgRewardIcon.sprite	= ItemDataManager.Instance.GetById(nRewardItemID).IconSprite;
			i_txtRewardCount.text	= nRewardItemCount.ToString();
		}

		private void			AttachTom()
		{
		    // This start event is paired with the end event that DetachTom always dispatches.
		    ResourceManager.Instance.DispatchUIStartUsingCharacterModelsEvent();

            // The model is acquired with this popup as owner, and the same owner is passed to
            // ReleaseCharacterModel in DetachTom.
            m_characterModel		= ResourceManager.Instance.AcquireUICharacterModel(this, MyInfo.Instance.CurrentCharacterID, MyInfo.Instance.CurrentCostumeID);
            // Passing false keeps the model's local transform, so it sits relative to i_tfmTom
            // rather than keeping its world position.
            m_characterModel.transform.SetParent(i_tfmTom, false);
			
			m_characterModel.SetActive(true);

		    GameObject	dummy_trophy	        = Util.FindChildIncludingDeactivated(m_characterModel.transform, "Dummy_trophy").gameObject;
		    GameObject	objTrophy               = null;
		    // If Dummy_trophy has no "trophy" child, Find returns null and reading .gameObject
		    // throws. The empty catch swallows that, leaving objTrophy null.
		    try
		    {
                objTrophy = dummy_trophy.transform.Find("trophy").gameObject;
		    }
		    catch {}
            
            // A trophy added here stays under the model's dummy, so when the same model is
            // acquired again the Find above succeeds and no second trophy is made.
            if (objTrophy == null)
            {
                objTrophy = Instantiate(ObjTrophy, new Vector3(0, 0, 0), Quaternion.identity);
                objTrophy.name = ObjTrophy.name;
                objTrophy.transform.parent = dummy_trophy.transform;
                objTrophy.transform.localRotation = Quaternion.identity;
                objTrophy.transform.localPosition = new Vector3(0, 0, 0);
                // The trophy copy is placed at the dummy's origin with no local rotation and
                // scaled to 70%.
                objTrophy.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }

		    Animator animator	            = m_characterModel.GetComponent<Animator>();
            animator.Play("tom_ranking_ready");
		}

		private void			DetachTom()
		{
			// The release is skipped when no model is held, but the end event below is still
			// dispatched.
			if (m_characterModel != null)
			{
                ResourceManager.Instance.ReleaseCharacterModel(this, m_characterModel);
				m_characterModel = null;
			}

            ResourceManager.Instance.DispatchUIEndUsingCharacterModelsEvent();
		}
	}

}  // end of namespace
