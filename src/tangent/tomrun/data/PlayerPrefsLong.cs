/*
 * Keeps one long setting, stored in PlayerPrefs as decimal text because the key is written with
 * SetString, and mirrored into SharedData. Create builds and registers it with PlayerPrefsManager;
 * SetValue marks it dirty and requests a save; SetPlayerPrefsValue writes only while dirty.
 */
using System;
using System.Text;

namespace tangent.tomrun.data
{
    public class PlayerPrefsLong : PlayerPrefsContainer
    {
        private long m_lValue;

        private PlayerPrefsLong(string strKey, long lDefaultValue)
        {
            m_strKey = strKey;

            // Both branches call SetValue, so the new instance starts dirty and is written again
            // on the next save.
            if (SharedData.Instance.isCloudLoad)
            {
                if (SharedData.Instance.GetLocalDataKey(strKey) != null)
                {
                    SetValue(Convert.ToInt64(SharedData.Instance.GetLocalDataKey(strKey)));
                }
                else
                {
                    SetValue(lDefaultValue);
                }
            }
            else
            {
                if (!PlayerPrefsManager.Instance.HasKey(strKey))
                {
                    SetValue(lDefaultValue);
                }
                else
                {
                    // Reverses the ToString in SetPlayerPrefsValue; Int64.Parse throws
                    // FormatException if the stored text is not a whole number.
                    SetValue(Int64.Parse(PlayerPrefsManager.Instance.GetString(strKey)));
                }
            }
        }

        /// <summary>
        /// òÎx
        /// </summary>
        public static PlayerPrefsLong Create(string strKey, Int64 lDefaultValue)
        {
            PlayerPrefsLong prefsValue = new PlayerPrefsLong(strKey, lDefaultValue);
            PlayerPrefsManager.Instance.AddPlayerPrefsContainer(prefsValue);

            return prefsValue;
        }

        /// <summary>
        /// òÎx
        /// </summary>
        public void SetValue(Int64 lValue)
        {
            m_lValue = lValue;
            SaveToPlayerPrefs();
        }

        #region property
        public Int64 Value
        {
            get { return m_lValue; }
        }

        #endregion

        #region override

        public override void SetPlayerPrefsValue()
        {
            if (IsDirty == false) return;

            SharedData.Instance.SetLocalData(m_strKey, Value);
            // Example: 9000000000 is too large for an int and is stored as the text "9000000000".
            PlayerPrefsManager.Instance.SetString(m_strKey,Value.ToString());
            ResetDirty();
        }
        #endregion
    }
}
