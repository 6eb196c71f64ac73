/*
 * Keeps flag sprites across scene loads and finds one by name.
 */
using UnityEngine;

namespace tangent.tomrun.ui.sprite
{
    public class FlagSprite : MonoBehaviour
    {
        public Sprite[] i_asprFlag;
        
        public static FlagSprite Instance;

        void Awake()
        {
            // Only the first instance becomes Instance and persists; later ones never replace it.
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this);
            }
        }

        public Sprite GetFlag(string strCode)
        {
            // Linear search: first sprite named strCode wins, else null.
            foreach (var spr in this.i_asprFlag)
            {
                if (spr.name == strCode)
                    return spr;
            }
            return null;
        }
    }
}
