/*
 * Builds one WingToggleItem per vehicle data entry by cloning a template under this transform. The
 * items are kept in m_listItem so SelectWingForce can turn one on by ID. Init must run before
 * SelectWingForce, since the list starts empty.
 */
using System.Collections.Generic;
using tangent.tomrun.data;
using UnityEngine;
using UnityEngine.UI;
using tangent.gamelib;

namespace tangent.tomrun.ui.lobby.character_setting
{
    public class WingList : MonoBehaviour
    {
        public GameObject i_objWingToggleItem;
        
        private int m_nSelectedWingID;
        private List<WingToggleItem> m_listItem = new List<WingToggleItem>();

        public void Init()
        {
            Transform tr = this.transform;
            // Clears both the children and the list so repeated Init calls do not duplicate items.
            GameObjectTool.RemoveAllChild(tr);
            m_listItem.Clear();

            VehicleData[] listData = VehicleDataManager.Instance.GetVehicleDataList();
            foreach (VehicleData item in listData)
            {
                GameObject objWingToggleItem = GameObject.Instantiate<GameObject>(i_objWingToggleItem);
                WingToggleItem wingItem = objWingToggleItem.GetComponent<WingToggleItem>();
                wingItem.SetData(item);

                objWingToggleItem.SetActive(true);
                // Local scale and position are reset after reparenting so each clone fits the
                // layout.
                objWingToggleItem.transform.SetParent(tr);
                objWingToggleItem.transform.localScale = Vector3.one;
                objWingToggleItem.transform.localPosition = Vector3.zero;
                
                m_listItem.Add(wingItem);
            }
        }

        public void SelectWingForce(int nWingID)
        {
            // The first item whose data ID matches is chosen; if there is none, a warning is
            // logged and nothing changes.
            WingToggleItem item = m_listItem.Find(wingItem => wingItem.Data.ID == nWingID);
            if (item == null)
            {
                TLog.LogWarning("SelectWingForce failed");
                return;
            }
            
            item.Select(true);
        }
    }
}
