/*
 * Keeps one int setting in a PlayerPrefs key and mirrors it into SharedData. Create builds and
 * registers it with PlayerPrefsManager; SetValue marks it dirty and requests a save;
 * SetPlayerPrefsValue writes both stores only while dirty, then clears the flag.
 */
using System;

namespace tangent.tomrun.data
{
	public class PlayerPrefsInteger : PlayerPrefsContainer
	{
		private int m_nValue;
		private int m_nScrambleDelta;	// ÇØÅ·ÀûÀÎ Á¢±Ù ¹æÁö¸¦ ÀÌ°Íµé¸¸À¸·Î ÇÑÁ¤ÁöÀ¸·Î ÇÏÁö ¾Ê±â?
		private PlayerPrefsInteger(string strKey, int nDefaultValue)
		{
			m_strKey = strKey;

		    // Every branch goes through SetValue, so a newly constructed value is always dirty and
		    // its SaveToPlayerPrefs call runs before Create registers it.
		    if (SharedData.Instance.isCloudLoad)
		    {
                if (SharedData.Instance.GetLocalDataKey(strKey) != null)
                {
                    SetValue(Convert.ToInt32(SharedData.Instance.GetLocalDataKey(strKey)));
                }
                else
                {
                    SetValue(nDefaultValue);
                }
                
            }
		    else
		    {
                if (!PlayerPrefsManager.Instance.HasKey(strKey))
                {
                    SetValue(nDefaultValue);
                }
                else
                {
                    SetValue(PlayerPrefsManager.Instance.GetInt(strKey));
                }
            }
		}

		/// <summary>
		/// òÎx
		/// </summary>
		public static PlayerPrefsInteger Create(string strKey, int nDefaultValue)
		{
			PlayerPrefsInteger prefsValue = new PlayerPrefsInteger(strKey, nDefaultValue);
			PlayerPrefsManager.Instance.AddPlayerPrefsContainer(prefsValue);

			return prefsValue;
		}

		/// <summary>
		/// òÎx
		/// </summary>
		public void SetValue(int nValue)
		{
			m_nValue = nValue;
			SaveToPlayerPrefs();
		}

		#region property
		public int Value
		{
			get { return m_nValue; }
		}

        #endregion

        #region override

        public override void SetPlayerPrefsValue()
		{
			if (IsDirty == false) return;

            SharedData.Instance.SetLocalData(m_strKey, Value);
			// PlayerPrefs holds it natively as an int, so no text conversion is needed on either
			// side.
			PlayerPrefsManager.Instance.SetInt(m_strKey, Value);
			ResetDirty();
		}
		#endregion
	}
}
