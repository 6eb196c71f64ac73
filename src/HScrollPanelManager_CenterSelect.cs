/*
 * Runs a horizontal carousel whose holder is moved so that one item sits in the middle of the clip
 * area; the item nearest that spot is the selected one. Each scroll movement calls ResizeAllItem,
 * which scales and raises every item by its distance from the centre and returns the nearest
 * index. When a scroll ends, the selection is updated and the AutoAdjustPosition coroutine eases
 * the holder onto that item over several frames. OnScrollBegin stops that easing through the
 * shared m_bAutoAdjustPosition flag. Items are added or removed here so that m_nItemCount, the
 * holder width and the centring maths stay in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HScrollPanelManager_CenterSelect : MonoBehaviour
{
    /// <summary>
    /// Scale of any item at or beyond the threshold distance; the nearest item reaches 0.7 + 0.3 =
    /// 1.0.
    /// </summary>
    private const float MIN_CHARACTER_SCALE = 0.7f;
    /// <summary>
    /// Horizontal distance in holder units at which an item has shrunk to the minimum scale.
    /// </summary>
    private const float THRESHOLD_DISTANCE_MIN_CHARACTER_SCALE = 200;

    public delegate void ON_CHANGE_SELECTED(int nSelectedIndex);
    public delegate void ON_SCROLL_BEGIN();
    public delegate void ON_SCROLL_END();

    public RectTransform i_rtfmClip;
    public ScrollRect i_objScrollRect;
    public RectTransform i_rtfmItemHolder;
    public GridLayoutGroup i_objGrid;
    public float i_fDelta_Y_Selected;

    private int m_nItemCount;
    private int m_nSelectedItem;

    public event ON_CHANGE_SELECTED OnChangeSelectedEventHandler;
    public event ON_SCROLL_BEGIN OnScrollBeginEventHandler;
    public event ON_SCROLL_END OnScrollEndEventHandler;

    private bool m_bAutoAdjustPosition;

    void Start()
    {
    }

    /// <summary>
    /// Fires the change event only when the index really changes, unless forceDispatchEvent is set.
    /// </summary>
    private void OnChangeSelected(int nIndex, bool forceDispatchEvent)
    {
        if (forceDispatchEvent || m_nSelectedItem != nIndex)
        {
            m_nSelectedItem = nIndex;
            if (OnChangeSelectedEventHandler != null)
            {
                OnChangeSelectedEventHandler(m_nSelectedItem);
            }
        }
    }

    /// <summary>
    /// Rescales on every movement; the vector argument is not read.
    /// </summary>
    public void OnScrollRectMoved(Vector2 vtMove)
    {
        ResizeAllItem();
    }

    public void OnScrollEnd()
    {
        // Set before the coroutine starts, because the coroutine's loop runs only while this flag
        // stays true.
        m_bAutoAdjustPosition = true;

        // The selection must be updated first, because the coroutine reads m_nSelectedItem to
        // choose its target.
        int nSelectedIndex = ResizeAllItem();
        if (nSelectedIndex != m_nSelectedItem)
        {
            OnChangeSelected(nSelectedIndex, false);
        }
        StartCoroutine(AutoAdjustPosition());
    }

    public void OnScrollBegin()
    {
        m_bAutoAdjustPosition = false;
        if (OnScrollBeginEventHandler != null)
        {
            OnScrollBeginEventHandler();
        }
    }

    /// <summary>
    /// Zero deceleration stops the ScrollRect's own inertia so it does not fight the easing, and
    /// the one-frame wait lets that take effect. The step starts at 10% of the gap and shrinks by
    /// 0.9 each frame, but never below 1 unit. For a gap of 50 the steps are 5, 4.5, 4.05 and so
    /// on, and the last step is clamped onto the target. The loop also stops when OnScrollBegin or
    /// RemoveAll clears the flag, and the scroll-end event still fires in that case.
    /// </summary>
    IEnumerator AutoAdjustPosition()
    {
        i_objScrollRect.decelerationRate = 0f;
        yield return null;

        RectTransform rtfmHolder = i_rtfmItemHolder;
        float fToX = Calculate_Holder_X(m_nSelectedItem);
        float fCurrentY = rtfmHolder.anchoredPosition.y;

        float fDelta = Mathf.Abs(rtfmHolder.anchoredPosition.x - fToX) * 0.1f;
        // Direction of travel: -1 when the holder is right of the target, +1 otherwise.
        float f_X_Flipper = rtfmHolder.anchoredPosition.x > fToX ? -1 : 1;

        while (m_bAutoAdjustPosition)
        {
            float fCurrentX = rtfmHolder.anchoredPosition.x + fDelta * f_X_Flipper;
            
            // Preventing over adjusting.
            if ((f_X_Flipper > 0 && fCurrentX > fToX) ||
                (f_X_Flipper < 0 && fCurrentX < fToX))
            {
                fCurrentX = fToX;
                m_bAutoAdjustPosition = false;
            }

            rtfmHolder.anchoredPosition = new Vector2(fCurrentX, fCurrentY);

            fDelta = Mathf.Max(fDelta * 0.9f, 1.0f);
            yield return null;
        }

        i_objScrollRect.decelerationRate = 1.0f;

        if (OnScrollEndEventHandler != null)
        {
            OnScrollEndEventHandler();
        }
    }

    /// <summary>
    /// Walks from the last child down so the remaining indices stay valid. Detaching each child
    /// first takes it out of the grid at once.
    /// </summary>
    public void RemoveAll()
    {   
        Transform tr = i_objGrid.transform;
        int nCount = tr.childCount;
        while (nCount > 0)
        {
            nCount--;
            Transform child = tr.GetChild(nCount);
            child.SetParent(null);
            DestroyImmediate(child.gameObject);
        }

        m_nItemCount = 0;
        AdjustHolderRectSize();
        // Stops any running easing coroutine, since its target index no longer exists.
        m_bAutoAdjustPosition = false;
    }

    public void AddItem(GameObject objItem)
    {
        Transform tr = objItem.transform;
        // SetParent keeps the world transform by default, so local scale and position are reset
        // below to fit the grid cell.
        tr.SetParent(i_objGrid.transform);
        objItem.SetActive(true);
        tr.localScale = Vector3.one;
        tr.localPosition = Vector3.zero;

        ++m_nItemCount;

        AdjustHolderRectSize();
        ResizeAllItem();
    }

    /// <summary>
    /// The width is the clip width plus one cell per extra item, so both the first and last items
    /// can reach the centre. For example, a clip of 300, cells of 100 and 5 items give a width of
    /// 700.
    /// </summary>
    private void AdjustHolderRectSize()
    {
        RectTransform rtfmHolder = i_rtfmItemHolder;
        
        float fWidth = i_rtfmClip.sizeDelta.x + (i_objGrid.cellSize.x * (m_nItemCount - 1));
        rtfmHolder.sizeDelta = new Vector2(fWidth, rtfmHolder.sizeDelta.y);
    }

    /// <summary>
    /// Jumps straight to the item without easing and always raises the change event.
    /// </summary>
    public void SelectItemForce(int nIndex)
    {
        RectTransform rtfmHolder = i_rtfmItemHolder;

        Vector2 vtTempPos = new Vector2();
        vtTempPos.x = Calculate_Holder_X(nIndex);
        vtTempPos.y = rtfmHolder.anchoredPosition.y;
        rtfmHolder.anchoredPosition = vtTempPos;

        OnChangeSelected(nIndex, true);
        ResizeAllItem();
    }

    /// <summary>
    /// A distance d, capped at 200, maps to a scale of 0.7 + 0.3·(200−d)/200. So d=0 gives 1.0,
    /// d=100 gives 0.85, and d≥200 gives 0.7. The Y offset is the same 0–1 fraction times
    /// i_fDelta_Y_Selected. Every grid child must carry a CenterSelectItem. With no children the
    /// method returns 0. On a tie the lower index wins, because the comparison is strict.
    /// </summary>
    private int ResizeAllItem()
    {
        float fMinDistance = float.MaxValue;
        float fMaxScale = 0; 

        int nSelectedIndex = 0;

        int nCount = i_objGrid.transform.childCount;
        for (int i = 0; i < nCount; i++)
        {
            CenterSelectItem item = i_objGrid.transform.GetChild(i).GetComponent<CenterSelectItem>();

            float fCenterPos = Calculate_Holder_X(i);
            float fDistanceToCenter = Mathf.Abs(fCenterPos - i_rtfmItemHolder.anchoredPosition.x);
            if (fDistanceToCenter < fMinDistance)
            {
                nSelectedIndex = i;
                fMinDistance = fDistanceToCenter;
            }
            
            if (fDistanceToCenter > THRESHOLD_DISTANCE_MIN_CHARACTER_SCALE)
            {
                fDistanceToCenter = THRESHOLD_DISTANCE_MIN_CHARACTER_SCALE;
            }
            fDistanceToCenter = THRESHOLD_DISTANCE_MIN_CHARACTER_SCALE - fDistanceToCenter;

            float fNewScale = (fDistanceToCenter / THRESHOLD_DISTANCE_MIN_CHARACTER_SCALE) * 0.3f + MIN_CHARACTER_SCALE;
            item.SetScale(fNewScale);

            float fAdjustY = ((fNewScale - MIN_CHARACTER_SCALE) / 0.3f) * i_fDelta_Y_Selected;
            item.AdjustPositionY(fAdjustY);

            if (fMaxScale < fNewScale)
            {
                fMaxScale = fNewScale;
            }
        }

        return nSelectedIndex;
    }

    /// <summary>
    /// Holder X at which item nSelectedIndex is centred. With 5 items and cells of 100, index 0
    /// gives 200, index 2 gives 0 and index 4 gives -200.
    /// </summary>
    private float Calculate_Holder_X(int nSelectedIndex)
    {
        return (0f - nSelectedIndex * i_objGrid.cellSize.x) + ((m_nItemCount - 1) * i_objGrid.cellSize.x / 2f);
    }
}
