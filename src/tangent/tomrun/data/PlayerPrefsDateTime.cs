/*
 * Keeps one DateTime setting backed by a PlayerPrefs key, stored as the string form of
 * DateTime.ToBinary and mirrored into SharedData. Create builds the value and registers it with
 * PlayerPrefsManager; SetValue marks it dirty and asks for a save, and SetPlayerPrefsValue writes
 * only when dirty.
 */
using System;
using System.Text;

namespace tangent.tomrun.data
{
    /// <summary>
    /// PlayerPrefsÀÇ datetime ÀúÀåÂüÁ¶
    /// </summary>
	public class PlayerPrefsDateTime : PlayerPrefsContainer
	{
		private DateTime m_dtValue;
		private PlayerPrefsDateTime(string strKey, DateTime dtDefaultValue)
		{
			m_strKey = strKey;
		    
	        // In the cloud branch the mirrored SharedData value is converted with
	        // Convert.ToDateTime, since SetPlayerPrefsValue stores the DateTime itself there
	        // rather than the binary string.
	        if (SharedData.Instance.isCloudLoad)
	        {
	            if (SharedData.Instance.GetLocalDataKey(strKey) != null)
	            {
	                SetValue(Convert.ToDateTime(SharedData.Instance.GetLocalDataKey(strKey)));
	            }
	            else
	            {
	                SetValue(dtDefaultValue);
	            }
            }
	        else
	        {
	            if (!PlayerPrefsManager.Instance.HasKey(strKey))
	            {
	                SetValue(dtDefaultValue);
	            }
	            else
	            {
	                string strValue = PlayerPrefsManager.Instance.GetString(strKey);
	                // Assigned directly rather than through SetValue, so a value read from
	                // PlayerPrefs is not marked dirty and not rewritten.
	                m_dtValue = DateTime.FromBinary(Convert.ToInt64(strValue));
	            }
	        }
		}

		/// <summary>
		/// òÎx
		/// </summary>
		public static PlayerPrefsDateTime Create(string strKey, DateTime dtDefaultValue)
		{
			PlayerPrefsDateTime prefsValue = new PlayerPrefsDateTime(strKey, dtDefaultValue);
			PlayerPrefsManager.Instance.AddPlayerPrefsContainer(prefsValue);

			return prefsValue;
		}

		/// <summary>
		/// òÎx
		/// </summary>
		public void SetValue(DateTime dtValue)
		{
			m_dtValue = dtValue;
			SaveToPlayerPrefs();
		}

		#region property
		public DateTime Value
		{
			get { return m_dtValue; }
		}
		#endregion

		#region override
		public override void SetPlayerPrefsValue()
		{
			if (IsDirty == false) return;

		    string value = Value.ToBinary().ToString();

            SharedData.Instance.SetLocalData(m_strKey, Value);
			PlayerPrefsManager.Instance.SetString(m_strKey, value);
			ResetDirty();
		}

		#endregion
	}
}
