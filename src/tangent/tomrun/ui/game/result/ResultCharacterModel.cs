/*
 * Shows the current character in its costume inside the result panel. Each enable acquires a model
 * from ResourceManager, parents it here and plays idle6, and OnPreClose releases it.
 */
using tangent.tomrun.data;
using tangent.tomrun.resource;
using UnityEngine;

namespace tangent.tomrun.ui.game.result
{
	public class ResultCharacterModel : MonoBehaviour
	{
		private GameObject m_characterModel;
	
		private void OnEnable ()
		{
			OnShowTweenComplete();
		}

				
		#region Show/Hide	
		public void OnShowTweenComplete ()
		{
			ResourceManager.Instance.DispatchUIStartUsingCharacterModelsEvent();
			m_characterModel = ResourceManager.Instance.AcquireUICharacterModel(this, MyInfo.Instance.CurrentCharacterID, MyInfo.Instance.CurrentCostumeID);
			m_characterModel.transform.SetParent(transform, false);
			m_characterModel.SetActive(true);
			
			Animator a_animator = m_characterModel.GetComponent<Animator>();
			a_animator.Play("idle6");
		}
		
		/// <summary>
		/// Releases the model only when one is held, but always dispatches the end event to pair
		/// with the start event sent on enable.
		/// </summary>
		public void OnPreClose ()
		{
			if (m_characterModel != null)
			{
				ResourceManager.Instance.ReleaseCharacterModel(this, m_characterModel);
				m_characterModel = null;
			}
		
			ResourceManager.Instance.DispatchUIEndUsingCharacterModelsEvent();
		}
		#endregion
	}
}
