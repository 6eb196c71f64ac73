using tangent.gamelib;
using tangent.gamelib.util;
using tangent.gamelib.localization;
using tangent.tomrun.data;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.game.result
{
    public class Ranking : MonoBehaviour
    {
        public ToggleGroup i_objToggleGroup;
        public Toggle i_objToggle_Weekly;
        public Toggle i_objToggle_Friend;

        /// <summary>
        /// Selects the weekly tab and switches the group's others off each time this is called.
        /// </summary>
        public void Init()
        {
            i_objToggle_Weekly.isOn = true;
            i_objToggleGroup.NotifyToggleOn(i_objToggle_Weekly);
        }
    }
}
