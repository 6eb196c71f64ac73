/*
 * Sizes a vertical list's holder to fit its grid children. The count starts from children already
 * present at Start, and AddItem and RemoveAll keep it in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class VScrollPanelManager : MonoBehaviour
{
    public RectTransform ITEM_HOLDER_RECT;
    public GridLayoutGroup GRID;

    private int m_nItemCount;

    void Start()
    {
        ApplyPreInsertItem();
    }

    private void ApplyPreInsertItem()
    {
        m_nItemCount = GRID.transform.childCount;
        AdjustPanelSize();
    }

    public void RemoveAll()
    {
        Transform tr = GRID.transform;
        int nCount = tr.childCount;
        while(nCount > 0)
        {
            nCount--;
            Transform child = tr.GetChild(nCount);
            child.SetParent(null);
            DestroyImmediate(child.gameObject);
        }

        m_nItemCount = 0;
        AdjustPanelSize();
    }

    public void AddItem(GameObject objItem)
    {
        Transform tr = objItem.transform;
        // SetParent keeps the world transform by default, so local position and scale are reset
        // after it.
        tr.SetParent(GRID.transform);
        tr.localPosition = Vector3.zero;
        tr.localScale = Vector3.one;
        objItem.SetActive(true);

        m_nItemCount++;
        AdjustPanelSize();
    }

    /// <summary>
    /// Each row takes the cell height plus spacing, except the last. For example, 3 items with
    /// cells of 100 and spacing of 10 give (110·2)+100 = 320.
    /// </summary>
    private void AdjustPanelSize()
    {
        RectTransform rtfmHolder = ITEM_HOLDER_RECT;

        float fHeight = (GRID.cellSize.y + GRID.spacing.y) * (m_nItemCount - 1) + GRID.cellSize.y; 
        rtfmHolder.sizeDelta = new Vector2(rtfmHolder.sizeDelta.x, fHeight);
    }
}
