/*
 * Holds the icon and count text of one slot inside an event bundle entry.
 */
using tangent.tomrun.resource;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.lobby.store
{
    public class EventProductPackageItem : MonoBehaviour
    {
        public Image i_imgIcon;                 //아이템 아이콘
        public Text i_txtCount;                 //아이템 수량
    }
}
