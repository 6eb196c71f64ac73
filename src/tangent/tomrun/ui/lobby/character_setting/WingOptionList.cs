/*
 * Empty MonoBehaviour: it declares no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.gamelib.localization;

namespace tangent.tomrun.ui.lobby.character_setting
{
    public class WingOptionList : MonoBehaviour
    {
    }
}
