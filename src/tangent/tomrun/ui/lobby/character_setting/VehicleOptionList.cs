/*
 * Shows the special-power icon and name of the vehicle that TabSelectVehicle is displaying, and
 * passes option button clicks back to that tab, which recomputes its select button and then calls
 * OnOptionSelected again.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.item;
using tangent.tomrun.data;
using tangent.tomrun.resource;

namespace tangent.tomrun.ui.lobby.character_setting
{
    public class VehicleOptionList : MonoBehaviour
    {
        public Text i_objVehicleCurrentOptionName;
        public Image i_objVehicleCurrentOptionIcon;

        private TabSelectVehicle m_objTabSelectVehicle;
        private VehicleData m_currentVehicleData;

        /// <summary>
        /// Called from TabSelectVehicle's Init; until then OnBtnOptionClick does nothing.
        /// </summary>
        public void Initialize(TabSelectVehicle _objTabSelectVehicle)
        {
            m_objTabSelectVehicle = _objTabSelectVehicle;
        }

        /// <summary>
        /// Stores the vehicle data that OnOptionSelected reads next, so it must be called first for
        /// each new vehicle.
        /// </summary>
        public void OnVehicleSelected(int _vehicleID)
        {
            VehicleState vehicleState = VehicleInventory.Instance.GetVehicleState(_vehicleID);
            m_currentVehicleData = VehicleDataManager.Instance.GetVehicleData(_vehicleID);
        }

        /// <summary>
        /// Text and icon come from the stored vehicle's option skill type; when no vehicle is set
        /// or the type is Null, the icon is hidden and the name blanked, and otherwise the name
        /// shows "Special Power" above the enum name.
        /// </summary>
        public void OnOptionSelected(int _index)
        {
            if (m_currentVehicleData != null)
            {
                if (m_currentVehicleData.GetOption().SkillType != VehicleSkillType.Null)
                {
                    i_objVehicleCurrentOptionIcon.gameObject.SetActive(true);
                    VehicleSkillType type = m_currentVehicleData.GetOption().SkillType;
                    i_objVehicleCurrentOptionIcon.sprite = ResourceManager.Instance.GetVehicleSkillIconMini(type);
                    i_objVehicleCurrentOptionName.text = "Special Power" + "\n" + type.ToString() ;
                }
                else
                {
                    i_objVehicleCurrentOptionIcon.gameObject.SetActive(false);
                    i_objVehicleCurrentOptionName.text = string.Empty;
                }
            }
            else
            {
                i_objVehicleCurrentOptionIcon.gameObject.SetActive(false);
                i_objVehicleCurrentOptionName.text = string.Empty;
            }                        
        }

        public void OnBtnOptionClick(int _index)
        {
            if(m_objTabSelectVehicle != null)
            {
                m_objTabSelectVehicle.OnChange_DisplayOption(_index);
            }
        }
    }
}
