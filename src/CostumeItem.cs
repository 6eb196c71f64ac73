/*
 * Keeps one costume entry in a list: it holds the costume data it was given and sets its toggle on
 * only when that costume is the player's current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CostumeItem : MonoBehaviour
{
    public Toggle i_objToggle;
    private int i_nIndex;

    private tangent.tomrun.data.CostumeData m_objCharacterData;

    public tangent.tomrun.data.CostumeData Data { get { return m_objCharacterData; } }

    public void SetData(tangent.tomrun.data.CostumeData objCharacterData)
    {
        m_objCharacterData = objCharacterData;
        // The toggle is on only when the IDs match and is turned off otherwise.
        i_objToggle.isOn = Data.CostumeID == tangent.tomrun.MyInfo.Instance.CurrentCostumeID;
    }
}
