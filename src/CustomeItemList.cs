/*
 * Offers a forced selection of a costume entry by ID, scanning the entries held in the list and
 * switching on the toggle of the matching entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomeItemList : MonoBehaviour
{
    private List<CostumeItem> m_listItem;
    private int m_nSelectedCharacterID;

    public void Init()
    {
        CostumeItem[] items = GetComponentsInChildren<CostumeItem>();
        for (int i = 0; i < items.Length; ++i)
        {
        }
    }

    public void SelectCostumeForce(int nCostumeID)
    {
        // Stops at the first entry whose ID matches; if none matches, no toggle changes.
        foreach (CostumeItem item in m_listItem)
        {
            if (item.Data.CostumeID == nCostumeID)
            {
                item.i_objToggle.isOn = true;
                break;
            }
        }
    }
}
