/*
 * A popup that opens when a costume or wing is newly obtained, showing its name and a borrowed 3D
 * model. It reacts to the inventory events only after RegisterEvent has subscribed to them. For
 * one second after opening, touches are ignored. After that, any click or the back button releases
 * the models, pops the back-button entry and hides the popup.
 */
using tangent.tomrun.data;
using UnityEngine;
using System.Collections;
using tangent.gamelib.localization;
using tangent.tomrun.resource;

namespace tangent.tomrun.ui.popup
{
	using UnityEngine.UI;

	public class CurtainCall : MonoBehaviour, BackButtonHandler.IBackButtonReceiver
	{
		public Text i_txtUnlock;

		public GameObject i_objCostume;

		public Text i_txtName;

		public GameObject i_objWing;

		// 활성화된 경우에만 터치는 처리한다.
		bool m_bActivateTouch;

		int m_nCharacterID;
		int m_nCostumeID;

		GameObject m_objCharacterModel;

		int m_nWingID;

		GameObject m_objWingModel;

		public void RegisterEvent()
		{
			// Handlers are added with +=, so each call adds another pair of subscriptions.
			tangent.tomrun.item.CharacterInventory.Event_OnObtainCostume += OnObtainCostume;
			tangent.tomrun.item.VehicleInventory.Event_OnObtainWing += OnObtainWing;
		}

		void OnObtainCostume(int nCharacterID, int nCostumeID, bool bReadd)
		{
			// Re-added items are skipped, so only first-time unlocks open the popup.
			if (bReadd == true)
			{
				return;
			}

			m_nCharacterID = nCharacterID;
			m_nCostumeID = nCostumeID;

			OpenCostume();
		}

		void OnObtainWing(int nWingID, bool bReadd)
		{
			if (bReadd == true)
			{
				return;
			}

			m_nWingID = nWingID;

			OpenWing();
		}

		void OpenCostume()
		{
			gameObject.SetActive(true);
			BackButtonHandler.Instance.Push(this, false);

			DisableTouch();

			i_txtUnlock.enabled = true;
			i_txtUnlock.text = LocalizationManager.Instance.GetPhrase("UI", "CURTAINCALL_UNLOCK_COSTUME").Text;

			string strCostumeID = CostumeDataManager.CostumeIDString(m_nCharacterID, m_nCostumeID);
			string strCostumeName = CostumeNameManager.Instance.GetNameByID(strCostumeID);
			i_txtName.text = strCostumeName;

			// The model is acquired with this popup as owner, and Close releases it under the same
			// owner.
			m_objCharacterModel = ResourceManager.Instance.AcquireUICharacterModel(this, m_nCharacterID, m_nCostumeID);
			if (m_objCharacterModel != null && i_objCostume != null)
			{
				InitCharacterModel(m_objCharacterModel, i_objCostume);
			}

			StartCharacterAnimation();

			// Until this coroutine finishes, Close returns early, so a tap during the first second
			// does nothing.
			StartCoroutine(HoldTouchInteraction(1.0f));
		}

		void OpenWing()
		{
			gameObject.SetActive(true);
			BackButtonHandler.Instance.Push(this, false);

			DisableTouch();

			string strWingName = VehicleDataManager.Instance.GetVehicleData(m_nWingID).DisplayString;
			i_txtName.text = strWingName;

			i_txtUnlock.enabled = false;

			m_objWingModel = ResourceManager.Instance.AcquireUIVehicleModel(this, m_nWingID, 0);
			if (m_objWingModel != null)
			{
				InitWingModel(m_objWingModel, i_objWing);
			}

			StartCoroutine(HoldTouchInteraction(1.0f));
		}

		IEnumerator HoldTouchInteraction(float sec)
		{
			yield return new WaitForSeconds(sec);

			EnableTouch();
		}

		void Close()
		{
			// Both clicks and the back button are ignored entirely until the hold period ends.
			if (m_bActivateTouch == false)
			{
				return;
			}

			// Each open path sets only one model, so both are checked. Nulling the fields stops a
			// second Close from releasing them again.
			if (m_objCharacterModel != null)
			{
				ResourceManager.Instance.ReleaseCharacterModel(this, m_objCharacterModel);
				m_objCharacterModel = null;
			}

			if (m_objWingModel != null)
			{
				ResourceManager.Instance.ReleaseVehicleModel(this, m_objWingModel);
				m_objWingModel = null;
			}

			BackButtonHandler.Instance.Pop(this);
			gameObject.SetActive(false);
		}

		/// <summary>
		/// 비행기 모델링을 초기화 한다.
		/// </summary>
		private void InitWingModel(GameObject _wingModel, GameObject _objContainer)
		{
			// Passing false keeps the model's local transform, so it is placed relative to the
			// container.
			_wingModel.transform.SetParent(_objContainer.transform, false);
			// Setting world euler angles to zero shows the wing unrotated, whatever the
			// container's rotation.
			_wingModel.transform.eulerAngles = Vector3.zero;

			_wingModel.SetActive(true);
		}

		/// <summary>
		/// 플레이어 케릭터의 모델링을 초기화 한다.
		/// </summary>
		private void InitCharacterModel(GameObject _characterModel, GameObject _objContainer)
		{
			Rigidbody rigidbody = _characterModel.GetComponent<Rigidbody>();
			if (rigidbody != null)
			{
				// With gravity off, the model's rigidbody will not fall away from the container.
				rigidbody.useGravity = false;
			}
			
			_characterModel.transform.SetParent(_objContainer.transform, false);

			_characterModel.SetActive(true);
		}

		public void StartCharacterAnimation()
		{
			if (m_objCharacterModel != null)
			{
				Animator animator = m_objCharacterModel.GetComponent<Animator>();
				if (animator != null)
					animator.Play("idle0");
			}
		}

		void EnableTouch()
		{
			m_bActivateTouch = true;
		}

		void DisableTouch()
		{
			m_bActivateTouch = false;
		}

		public void OnClick_BackButton()
		{
			Close();
		}

		void Update()
		{
			// Update runs only while the popup is active, so any left click or tap anywhere closes
			// it once touch is enabled.
			if (Input.GetMouseButtonDown(0))
			{
				Close();
			}
		}
	}

}
