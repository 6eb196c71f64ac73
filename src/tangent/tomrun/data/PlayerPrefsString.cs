/*
 * Keeps one string setting in a PlayerPrefs key and mirrors it into SharedData. Create builds and
 * registers it with PlayerPrefsManager; SetValue stores the text, marks it dirty and requests a
 * save; SetPlayerPrefsValue writes both stores only while dirty.
 */
using System;
using System.Text;

namespace tangent.tomrun.data
{
    /// <summary>
    /// PlayerPrefsÀÇ String ÀúÀå Ã³¸®
    /// </summary>
    public class PlayerPrefsString : PlayerPrefsContainer
    {
        private string m_strValue;

        private PlayerPrefsString(string strKey, string strDefaultValue)
        {
            m_strKey = strKey;

            if (SharedData.Instance.isCloudLoad)
            {
                if (SharedData.Instance.GetLocalDataKey(strKey) != null)
                {
                    SetValue(SharedData.Instance.GetLocalDataKey(strKey).ToString());
                }
                else
                {
                    SetValue(strDefaultValue);
                }
                // Unlike the other value types, the string removes its SharedData key after
                // reading it in the cloud branch; the key comes back only when SetPlayerPrefsValue
                // calls SetLocalData.
                SharedData.Instance.RemoveLocalDataKey(strKey);
            }
            else
            {
                if (!PlayerPrefsManager.Instance.HasKey(strKey))
                {
                    SetValue(strDefaultValue);
                }
                else
                {
                    // Read without SetValue, so an existing stored string is not marked dirty and
                    // not rewritten.
                    m_strValue = PlayerPrefsManager.Instance.GetString(strKey);
                }
            }
            
            
        }

        /// <summary>
        /// òÎx
        /// </summary>
        public static PlayerPrefsString Create(string strKey, string strDefaultValue)
        {
            PlayerPrefsString prefsValue = new PlayerPrefsString(strKey, strDefaultValue);
            PlayerPrefsManager.Instance.AddPlayerPrefsContainer(prefsValue);

            return prefsValue;
        }

        /// <summary>
        /// òÎx
        /// </summary>
        public void SetValue(string strValue)
        {
            m_strValue = strValue;
            SaveToPlayerPrefs();
        }

        #region property
        public string Value
        {
            get { return m_strValue; }
        }

        #endregion

        #region override

        public override void SetPlayerPrefsValue()
        {
            // The dirty check skips both writes when nothing changed since the last save.
            if (IsDirty == false) return;

            SharedData.Instance.SetLocalData(m_strKey, Value);
            PlayerPrefsManager.Instance.SetString(m_strKey, Value);
            ResetDirty();
        }
        #endregion
    }
}
