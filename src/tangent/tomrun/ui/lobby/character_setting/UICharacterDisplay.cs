/*
 * Holds at most one character model and returns it to ResourceManager on Clear; SetModel and
 * OnPreDisabled both route to Clear, so no model is kept after either call.
 */
using System;
using UnityEngine;


using tangent.tomrun.data;
using tangent.tomrun.item;
using tangent.tomrun.resource;

namespace tangent.tomrun.ui.lobby.character_setting
{
    public class UICharacterDisplay : MonoBehaviour, INeedOnPreDisabled
    {
        private static Vector3 MODEL_DEFAULT_LOCAL_SCALE = new Vector3(2f, 2f, 2f);
        private static System.Random animationRandom = new System.Random();

        GameObject m_characterModelCurrent;

      
        public void SetModel(int _idCharacter, int _idCostume)
        {
            Clear();
        }

        public void OnPreDisabled()
        {
            Clear();
        }

        public void Clear()
        {
            // Nulling the field after release makes repeated Clear calls no-ops.
            if (m_characterModelCurrent != null)
            {
                ResourceManager.Instance.ReleaseCharacterModel(this, m_characterModelCurrent);
                m_characterModelCurrent = null;
            }
        }
    }   
}
