/*
 * One wing entry shown as a toggle with a portrait. SetData loads the portrait and turns the
 * toggle on when its ID is the player's current vehicle. SetStateItem keeps the normal colour
 * bright while the toggle is on.
 */
using UnityEngine;
using tangent.tomrun.data;
using UnityEngine.UI;

namespace tangent.tomrun.ui.lobby.character_setting
{
    public class WingToggleItem : MonoBehaviour
    {
        [SerializeField] private Toggle i_objToggle;
        [SerializeField] private Image i_imgPortrait;
        
        private static Color32 COLOR_NORMAL = new Color32(150, 150, 150, 255);
        private static Color32 COLOR_SELECT = new Color32(255, 255, 255, 255);

        private VehicleData m_objWingData;
        public VehicleData Data { get { return m_objWingData; } }

        /// <summary>
        /// A null argument is stored and returns early, leaving the visuals as they were.
        /// </summary>
        public void SetData(VehicleData objWingData)
        {
            m_objWingData = objWingData;
            if (objWingData == null)
            {
                return;
            }

            string strPath = "Sprite/WingPortrait/";
            // The portrait is looked up by ID under Resources; a missing sprite loads as null.
            Sprite objWingPortrait = Resources.Load<Sprite>(strPath + objWingData.ID);
            i_imgPortrait.sprite = objWingPortrait;

            ColorBlock color = i_objToggle.colors;
            color.normalColor = COLOR_NORMAL;
            color.highlightedColor = COLOR_SELECT;
            color.pressedColor = COLOR_SELECT;
            i_objToggle.colors = color;

            // Setting isOn raises the toggle's onValueChanged whenever the value changes.
            i_objToggle.isOn = Data.ID == MyInfo.Instance.CurrentVehicleID;
        }

        public void SetStateItem()
        {
            ColorBlock cColorBlock = i_objToggle.colors;
            // Sets the normal colour to white when on and grey when off, so the selected toggle
            // stays bright without hover.
            cColorBlock.normalColor = i_objToggle.isOn ? COLOR_SELECT : COLOR_NORMAL;
            i_objToggle.colors = cColorBlock;

            TLog.Log("ToggleSet ID :" + m_objWingData.ID);
        }

        public void Select(bool bSelect)
        {
            i_objToggle.isOn = bSelect;
        }
    }
}
