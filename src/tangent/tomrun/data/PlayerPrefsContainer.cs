using UnityEngine;


namespace tangent.tomrun.data
{
	/// <summary>
	/// PlayerPrefs ¹ÙÄ¡Ã³¸®¿ë
	/// </summary>
	public abstract class PlayerPrefsContainer
	{

		protected string m_strKey;

		private bool m_bDirty;  // º¯°æ °¨Áö(¹Ù²ï °ª¸¸ ÀúÀåÀ¸·Î)

		#region public

		/// <summary>
		/// òÎx
		/// </summary>
		public abstract void SetPlayerPrefsValue();
		#endregion

		#region property
		public string Key
		{
			get { return m_strKey; }
		}

		protected bool IsDirty
		{
			get { return m_bDirty; }
		}
		#endregion

		#region private

		/// <summary>
		/// òÎx
		/// </summary>
		private void SetDirty()
		{
			m_bDirty = true;
		}

		/// <summary>
		/// òÎx
		/// </summary>
		protected void ResetDirty()
		{
			m_bDirty = false;
		}

		/// <summary>
		/// òÎx
		/// </summary>
		protected void SaveToPlayerPrefs()
		{
			// Marks the value dirty before handing it to the manager, so SetPlayerPrefsValue will
			// actually write it.
			SetDirty();
			PlayerPrefsManager.Instance.SaveOne(this);
		}
		#endregion
	}
}
