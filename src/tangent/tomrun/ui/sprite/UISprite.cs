using UnityEngine;

namespace tangent.tomrun.ui.sprite
{
    /// <summary>
    /// Inspector-held UI sprites; i_asprSubAchievement holds one icon per achievement tier.
    /// </summary>
    public class UISprite : MonoBehaviour
    {
        public Sprite[] i_asprSubAchievement;

        public static UISprite Instance;

        void Awake()
        {
            // As FlagSprite: the first instance registers and survives scene loads.
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this);
            }
        }

        /// <summary>
        /// The icon of tier nIndex; null when no icon is set for that tier.
        /// </summary>
        public Sprite GetSubAchievement(int nIndex)
        {
            if (i_asprSubAchievement == null || nIndex < 0 || nIndex >= i_asprSubAchievement.Length)
                return null;
            return i_asprSubAchievement[nIndex];
        }
    }
}
